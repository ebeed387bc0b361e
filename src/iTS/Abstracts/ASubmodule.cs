using iTS.Device;
using System;

namespace iTS.Abstracts
{
	/// <summary>
	/// An abstract submodule, from which you have to inherit to create new submodules.
	/// </summary>
	public class ASubmodule
	{
		#region Variables
		/// <summary>
		/// A submodule identifier.
		/// </summary>
		public string Id;

		/// <summary>
		/// The name of the submodule
		/// </summary>
		public string Name;

		/// <summary>
		/// A manager that is holding all the parameters needed for the current submodule.
		/// </summary>
		public ParameterManager ParameterManager;
		#endregion

		#region Contructor(s)
		/// <summary>
		/// Default constructor.<br></br>
		/// Call this constructor to create a base submodule upon which you will add parameters.<br></br>
		/// <b>Note that the only value initialized is the Id. The ParameterManager is a new instance of #ParameterManager,
		/// and Name is an empty string</b>.
		/// </summary>
		/// <example>
		/// This is how to create an empty submodule.
		/// <code>
		/// public MySubmodule() :
		///		base("Submodule1", new ParameterManager())
		///	{
		///		this.AddParameter("filter_kind", new Example_enum(Example_enum.Example.Default));
		/// }
		/// </code>
		/// </example>
		public ASubmodule()
		{
			// Each submodule gets its own 32-digit GUID.
			this.Id = Guid.NewGuid().ToString("N");
			this.Name = string.Empty;

			this.ParameterManager = new ParameterManager();
		}

		/// <summary>
		/// Constructor where you specify the submodule values.
		/// </summary>
		/// <param name="name">The name of the submodule.</param>
		/// <param name="parameterManager">A manager that is holding all the parameters needed by a procedure</param>
		public ASubmodule(string name, ParameterManager parameterManager = null)
		{
			this.Id = Guid.NewGuid().ToString("N");

			// A null name becomes an empty string.
			this.Name = name != null ? name.Clone() as string : string.Empty;
			// The submodule keeps parameterManager.Clone(), not the instance passed in. Null gives
			// a new empty manager.
			this.ParameterManager = parameterManager != null ? parameterManager.Clone() : new ParameterManager();
		}

		/// <summary>
		/// Copy constructor.<br></br>
		/// This constructor clone all the values from the object set in parameter.
		/// </summary>
		/// <param name="other">The submodule to copy</param>
		public ASubmodule(ASubmodule other)
		{
			// id is unique to each submodule, so we don't copy it. We generate a new one here
			// This is a difference with the Id in the Clone
			this.Id = Guid.NewGuid().ToString("N");

			// A new Id is kept, so the copy does not equal other.
			this.Name = other.Name != null ? other.Name.Clone() as string : string.Empty;
			this.ParameterManager = other.ParameterManager != null ? other.ParameterManager.Clone() : new ParameterManager();
		}
		#endregion

		#region Public Functions
		/// <summary>
		/// Add a parameter to the submodule.
		/// </summary>
		/// <param name="key">The parameter name, used as a key in the internal collection.</param>
		/// <param name="value">The parameter to add</param>
		public void AddParameter(string key, AParameter value)
		{
			// Adds to the manager held here, which is the Clone() made at construction, not the
			// one given to the constructor.
			this.ParameterManager.AddParameter(key, value);
		}

		/// <summary>
		/// Clone the current object. <see cref="ASubmodule(ASubmodule)"/>
		/// </summary>
		/// <returns></returns>
		public ASubmodule Clone()
		{
			// Clone keeps the Id and the runtime type, so it equals this submodule. The copy
			// constructor alone gives a new Id.
			ASubmodule clonedASubmodule = this.MemberwiseClone() as ASubmodule;
			if (clonedASubmodule != null)
			{
				// A null Id becomes an empty string.
				clonedASubmodule.Id = this.Id != null ? this.Id.Clone() as string : string.Empty;
				clonedASubmodule.ParameterManager = this.ParameterManager != null ? this.ParameterManager.Clone() : new ParameterManager();
			}

			return clonedASubmodule;
		}
		#endregion

		#region Operators Overrides
		/// <summary>
		/// Equality is by Id through Equals. Two nulls are equal; null and non-null are not.
		/// </summary>
		public static bool operator ==(ASubmodule _this, ASubmodule other)
		{
			if (ReferenceEquals(_this, null))
			{
				return ReferenceEquals(other, null);
			}
			else
			{
				return _this.Equals(other);
			}
		}
		public static bool operator !=(ASubmodule _this, ASubmodule other)
		{
			return !(_this == other);
		}

		public override bool Equals(object obj)
		{
			// The runtime types must match exactly, so a subclass never equals a base submodule
			// with the same Id.
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}

			ASubmodule other = obj as ASubmodule;

			return this.Id == other.Id;
		}

		public override int GetHashCode()
		{
			// Equals compares the Id alone, so the hash does too. Id must be non-null here, or this throws.
			return this.Id.GetHashCode();
		}
		#endregion
	}
}
