using System;

namespace iTS.Abstracts
{
	/// <summary>
	/// An abstract step that makes reference to a container of parameters (hence the container result form the following steps are carried to the following steps).
	/// </summary>
	public class AStep
	{
		#region Variable(s)

		/// <summary>
		/// A step identifier.
		/// <b>This value is automatically computed by calling the constructor.</b>
		/// </summary>
		public string Id;

		/// <summary>
		/// A manager that is holding all the parameters needed by a procedure.
		/// </summary>
		public ParameterManager ParameterManager;
		#endregion

		#region Contructor(s)

		/// <summary>
		/// Default constructor.<br></br>
		/// Call this constructor to create a base step upon which you will add parameters.<br></br>
		/// <b>Note that the only value initialized is the Id. The ParameterManager is a new instance of #ParameterManager</b>.
		/// </summary>
		/// <example>
		/// This is how to create an empty step.
		/// <code>
		/// public MyProcedure() :
		///	{
		///		AStep step0 = new AStep();
		/// }
		/// </code>
		/// </example>
		public AStep()
		{
			// Each step gets its own 32-digit GUID.
			this.Id = Guid.NewGuid().ToString("N");
			this.ParameterManager = new ParameterManager();
		}

		/// <summary>
		/// Constructor where you specify the step values.
		/// </summary>
		/// <param name="parameterManager">A manager that is holding all the parameters needed by a procedure</param>
		/// <example>
		/// This is how to create a valid step.
		/// <code>
		/// public MyProcedure() :
		///	{
		///		ParameterManager pMAnager = new ParameterManager();
		///		AStep step0 = new AStep(parameterManager);
		/// }
		/// </code>
		/// </example>
		public AStep(ParameterManager parameterManager)
		{
			this.Id = Guid.NewGuid().ToString("N");

			// The step keeps parameterManager.Clone(), not the instance passed in. Null gives a
			// new empty manager.
			this.ParameterManager = parameterManager != null ? parameterManager.Clone() : new ParameterManager();
		}

		/// <summary>
		/// Copy constructor.<br></br>
		/// This constructor clone all the values from the object set in parameter.
		/// </summary>
		/// <param name="other">The step to copy</param>
		public AStep(AStep other)
		{
			// id is unique to each step, so we don't copy it. We generate a new one here
			// This is a difference with the Id in the Clone
			this.Id = Guid.NewGuid().ToString("N");


			// Also a Clone() of other's manager. Null gives a new empty manager.
			this.ParameterManager = other.ParameterManager != null ? other.ParameterManager.Clone() : new ParameterManager();
		}
		#endregion

		#region Public Functions
		/// <summary>
		/// Clone the current object. <see cref="AStep(AStep)"/>
		/// </summary>
		/// <returns></returns>
		public AStep Clone()
		{
			// Clone keeps the Id and the runtime type, so it equals this step. The copy constructor
			// alone gives a new Id.
			AStep clonedAStep = this.MemberwiseClone() as AStep;
			if (clonedAStep != null)
			{
				// A null Id becomes an empty string here, whereas AParameter generates a new GUID.
				clonedAStep.Id = this.Id != null ? this.Id.Clone() as string : string.Empty;
				clonedAStep.ParameterManager = this.ParameterManager != null ? this.ParameterManager.Clone() : new ParameterManager();
			}

			return clonedAStep;
		}
		#endregion

		#region Operators Overrides
		/// <summary>
		/// Equality is by Id through Equals. Two nulls are equal; null and non-null are not.
		/// </summary>
		public static bool operator ==(AStep _this, AStep other)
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
		public static bool operator !=(AStep _this, AStep other)
		{
			return !(_this == other);
		}

		public override bool Equals(object obj)
		{
			// The runtime types must match exactly, so a subclass never equals an AStep with the
			// same Id.
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}

			AStep other = obj as AStep;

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
