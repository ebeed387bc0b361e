using iTS.Abstracts;

namespace iTS.Device
{
	/// <summary>
	/// The settings a device exchanges with the GP: its session parameters, as a submodule.
	/// </summary>
	public class DeviceSettings
	{
		public ASubmodule SessionParametersManager;
	}
}

// Namespaces of the iTS package that files name in using directives without taking a type from them.
namespace iTS.Tools { }
namespace ITSToolPackage { }
