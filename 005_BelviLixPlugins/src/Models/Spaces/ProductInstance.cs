using System.Collections.Generic;
using System.Windows.Media.Media3D;
using System.Xml.Serialization;
using BelviLix.Plugins.Common;

namespace BelviLix.Plugins.Models.Spaces
{
	/// <summary>
	/// Product inside a space
	/// Instance objects are called when enabling space functionalities.
	/// For example: placing, removing and updating.
	/// </summary>
	public class ProductInstance
	{
		public enum OperationType : int
		{
			None = 0,
			Insert = 1,
			Update = 2,
			Delete = 3,
			Edit = Update
		}
		/// <summary>
		/// Instance ID.
		/// </summary>
		[XmlAttribute("id")]
		public string Id { get; set; }

		/// <summary>
		/// Family (line) ID.
		/// </summary>
		[XmlElement("pid")]
		public string FamilyId { get; set; }

		/// <summary>
		/// Variant ID.
		/// </summary>
		[XmlElement("vid")]
		public string VariantId { get; set; }

		/// <summary>
		/// Direction on the XY plane. This is not rotation angle in degrees.
		/// </summary>
		[XmlElement("direction")]
		public Point3D Direction { get; set; }

		/// <summary>
		/// Normal as 3D point
		/// </summary>
		[XmlElement("normal")]
		public Point3D Normal { get; set; }

		/// <summary>
		/// Position
		/// </summary>
		[XmlElement("position")]
		public Point3D Position { get; set; }

		/// <summary>
		/// System ID
		/// </summary>
		[XmlIgnore]
		public string SystemId { get; set; }

		/// <summary>
		/// Type of operation
		/// </summary>
		[XmlIgnore]
		public OperationType Operation { get; set; }

		/// <summary>
		/// Defines if instance is deleted
		/// </summary>
		[XmlElement("deleted")]
		public bool Deleted { get; set; }

		/// <summary>
		/// Customer code (also know as user code).
		/// </summary>
		[XmlElement("user_code")]
		public string UserCode { get; set; }

		/// <summary>
		/// States if the instance can be manipulated (placed, updated and deleted)
		/// </summary>
		[XmlIgnore]
		public bool CanExecuteOperation { get; set; }

		/// <summary>
		/// Additional parameters defining additional settings for product that can be placed in system.
		/// </summary>
		[XmlArray( "additional_params" )]
		[XmlArrayItem( ElementName = "param" )]
		public List<KeyValueItem> AdditionalProperties { get; set; }

		/// <summary>
		/// Compares attributes of product instance to the value of other product instance.
		/// </summary>
		public virtual bool Compare(ProductInstance instance)
		{
			// Instances of different family or variant never match, regardless of placement.
			if (FamilyId != instance.FamilyId || VariantId != instance.VariantId)
			{
				return false;
			}
			// The same tolerance is used for direction, normal and position, although only
			// position is in metres.
			var compareTolerance = 0.001; // m
			if (!Direction.IsApproximatelyEqualPoints(instance.Direction, compareTolerance))
			{
				return false;
			}
			if (!Normal.IsApproximatelyEqualPoints(instance.Normal, compareTolerance))
			{
				return false;
			}
			if (!Position.IsApproximatelyEqualPoints(instance.Position, compareTolerance))
			{
				return false;
			}
			if (SystemId != instance.SystemId)
			{
				return false;
			}
			// An empty or null user code on this instance matches any user code on the other, so
			// the check is one-sided.
			if (!string.IsNullOrEmpty(UserCode) && UserCode != instance.UserCode)
			{
				return false;
			}
			return true;
		}
	}
}
