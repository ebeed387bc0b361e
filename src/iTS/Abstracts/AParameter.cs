using iTS.Tools;
using System;
using System.Collections.Generic;

namespace iTS.Abstracts
{
	/// <summary>
	/// An abstract parameter that can be bind to an iTS parameter.
	/// </summary>
	public class AParameter
	{
		#region Variables


		/// <summary>
		/// The parameter identifier used for serialization.<br></br>
		/// <b>This value is automatically computed by calling the constructor.</b>
		/// </summary>
		public string Id;

		/// <summary>
		/// A dictionary containing all the names for the current parameter.<br></br>
		/// The key corresponds to the local code (eg : 'en' for english, 'fr' for french ...).
		/// </summary>
		public Dictionary<string, string> Name;

		/// <summary>
		/// Content of the parameter as an untyped object.
		/// Its purpose is to be overriden in child classes used as enums.
		/// </summary>
		public object Content;

		/// <summary>
		/// Defines the parameter visibility in the panel linked to the procedure.
		/// </summary>
		public bool Visibility;

		/// <summary>
		/// Define the parameter type.
		/// See the <see cref="Type"></see> enum for possible values.
		/// </summary>
		public Type ParamType;

		/// <summary>
		/// A parameter type suffix.
		/// Used in the Panel when displaying a procedure.
		/// </summary>
		public string Suffix;

		/// <summary>
		/// A parameter type prefix.
		/// Used in the Panel when displaying a procedure.
		/// </summary>
		public string Prefix;

		/// <summary>
		/// True if the current parameter is the one chosen by the state machine for this parameter value.
		/// </summary>
		public bool IsDirector;

		/// <summary>
		/// All the possibles parameter types.
		/// </summary>
		public enum Type
		{
			/// <summary>
			/// Powers of two, so types combine with |. All three together give 7.
			/// </summary>
			INPARAMETER = 1 << 0,
			OUTPARAMETER = 1 << 1,
			RESULTPARAMETER = 1 << 2,
			GLOBALPARAMETER = 1 << 3,
			GETPARAMETER = 1 << 4
		}
		#endregion

		#region Contructor(s)

		/// <summary>
		/// Default constructor.<br></br>
		/// Call this constructor to create a base parameter upon which you will add setting.<br></br>
		/// <b>Note that the only value initialized is the Id. The Name is a blank dictionnary</b>.
		/// </summary>
		/// <example>
		/// This is how to create an empty parameter, without setting its values.
		/// <code>
		/// public Direction_enum(AParameter.Type paramType = AParameter.Type.INPARAMETER, string suffix = "", string prefix = "")
		///		: base(new Dictionary<string, string>(){ { "fr", "Direction" }, { "en", "Direction" } }, null, true, paramType, suffix, prefix)
		///	{
		///		Content = this;
		///	}
		/// </code>
		/// </example>
		public AParameter()
		{
			// Format "N" gives 32 hex digits with no hyphens.
			this.Id = Guid.NewGuid().ToString("N");
			this.Name = new Dictionary<string, string>();
			this.Content = null;
			this.Visibility = true;
			// By default a parameter is in, out and result at once (value 7).
			this.ParamType = AParameter.Type.INPARAMETER | Type.OUTPARAMETER | Type.RESULTPARAMETER;
			this.Suffix = string.Empty;
			this.Prefix = string.Empty;
			this.IsDirector = false;
		}

		/// <summary>
		/// Constructor where you specify the parameter values.
		/// </summary>
		/// <param name="name">The Name of the parameter. See its member variable Name for more information</param>
		/// <param name="content">The content of the parameter. No value by default.</param>
		/// <param name="visibility">The parameter visibility for rule / panel purpose. See its member variable Visibility for more information</param>
		/// <param name="paramType">The parameter type. See the AParameter.Type enum</param>
		/// <param name="suffix">A displayed suffix of the parameter value in a panel (for exemple, '°' after a rotation). No value by default</param>
		/// <param name="prefix">A displayed prefix of the parameter value in a panel. No value by default</param>
		/// <param name="isDirector">Defines if this parameter is the one chosen by the state machine for a certain parameter. No value by default</param>
		/// <example>
		/// This is how to create a valid parameter.
		/// <code>
		/// public Direction_enum(AParameter.Type paramType = AParameter.Type.INPARAMETER, string suffix = "", string prefix = "")
		///		: base(new Dictionary<string, string>(){ { "fr", "Direction" }, { "en", "Direction" } }, null, true, paramType, suffix, prefix)
		///	{
		///		Content = this;
		///	}
		/// </code>
		/// </example>
		public AParameter(Dictionary<string, string> name, object content = null, bool visibility = true, Type paramType = Type.INPARAMETER | Type.OUTPARAMETER | Type.RESULTPARAMETER, string suffix = "", string prefix = "", bool isDirector = false)
		{
			this.Id = Guid.NewGuid().ToString("N");

			// Create a new Dictionary if null or clone its elements if set
			this.Name = name != null ? new Dictionary<string, string>(name.Count, name.Comparer) : new Dictionary<string, string>();
			if (name != null)
			{
				foreach (var entry in name)
				{
					// Clone here since Dictionary.Add does not clone values but the keys below
					this.Name.Add(entry.Key, entry.Value.Clone() as string);
				}
			}

			// Content is assigned, not cloned.
			this.Content = content;
			this.Visibility = visibility;
			this.ParamType = paramType;
			// A null suffix or prefix becomes an empty string.
			this.Suffix = suffix != null ? suffix.Clone() as string : string.Empty;
			this.Prefix = prefix != null ? prefix.Clone() as string : string.Empty;
			this.IsDirector = isDirector;
		}

		/// <summary>
		/// Copy constructor.<br></br>
		/// This constructor clone all the values from the object set in parameter.
		/// </summary>
		/// <param name="other"></param>
		public AParameter(AParameter other)
		{
			// id is unique to each parameter, so we don't copy it. We generate a new one here
			// This is a difference with the Id in the Clone
			this.Id = Guid.NewGuid().ToString("N");


			// Same copying as the constructor above. The new Id means the copy does not equal
			// other.
			this.Name = other.Name != null ? new Dictionary<string, string>(other.Name.Count, other.Name.Comparer) : new Dictionary<string, string>();
			if (other.Name != null)
			{
				foreach (var entry in other.Name)
				{
					// Clone here since Dictionary.Add does not clone values but the keys below
					this.Name.Add(entry.Key, entry.Value.Clone() as string);
				}
			}

			// Content is shared with other, not cloned.
			this.Content = other.Content;
			this.Visibility = other.Visibility;
			this.ParamType = other.ParamType;
			this.Suffix = other.Suffix != null ? other.Suffix.Clone() as string : string.Empty;
			this.Prefix = other.Prefix != null ? other.Prefix.Clone() as string : string.Empty;
			this.IsDirector = other.IsDirector;
		}
		#endregion

		#region Public Functions
		/// <summary>
		/// Clone the current object. <see cref="AParameter(AParameter)"/>
		/// </summary>
		/// <returns></returns>
		public AParameter Clone()
		{
			// Clone, unlike the copy constructor, keeps the Id, so the result compares equal to
			// this parameter.
			AParameter clonedAParameter = new AParameter(this);
			if (clonedAParameter != null)
			{
				// A null Id gets a fresh GUID here.
				clonedAParameter.Id = this.Id != null ? this.Id.Clone() as string : Guid.NewGuid().ToString("N");
			}

			return clonedAParameter;
		}
		#endregion

		#region Operators Overrides
		/// <summary>
		/// Equality is by Id through Equals. Two nulls are equal; null and non-null are not.
		/// </summary>
		public static bool operator ==(AParameter _this, AParameter other)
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
		public static bool operator !=(AParameter _this, AParameter other)
		{
			return !(_this == other);
		}

		public override bool Equals(object obj)
		{
			// The runtime types must match exactly, so a subclass never equals a base instance
			// with the same Id.
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}

			AParameter other = obj as AParameter;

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
