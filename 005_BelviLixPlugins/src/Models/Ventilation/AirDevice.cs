/*
 * Models an air device product whose XML holds a list of variants, either plain air device
 * variants or climate beam variants, one of them marked selected by the Selected value "1". Every
 * selected-variant accessor finds it through GetSelectedVariantIndex. GetModelSource tells callers
 * whether the geometry comes from QModel bytes, the base64 string or a local file.
 * GetCollarLengthFromQmodelParams reads one value out of the selected variant's parameter string.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Ventilation
{
    [XmlInclude(typeof(AirDevice))]
    [XmlInclude(typeof(ClimateBeam))]
    [XmlRoot("air_device")]
    public class AirDevice : VentilationProduct, IGeometryModelSource
    {
        /// <summary>
        /// An empty geometry string and no QModel make GetModelSource report LocalFile until one of
        /// them is filled.
        /// </summary>
        public AirDevice()
        {
            Variants = new List<AirDeviceVariant>();
            VariantSizeIndex = 0;
            InstallationDefinition = "WB";
            GeometryModel64bitEncoded = string.Empty;
        }

        /// <summary>
        /// The list is typed by the base class; each item's runtime type picks its element name,
        /// variant or cbeam_variant, and reading maps the names back to those types.
        /// </summary>
        [XmlArray("variants")]
        [XmlArrayItem(typeof(AirDeviceVariant), ElementName = "variant")]
        [XmlArrayItem(typeof(ClimateBeamVariant), ElementName = "cbeam_variant")]
        public List<AirDeviceVariant> Variants { get; set; }

        [XmlIgnore]
        public uint VariantSizeIndex { get; set; }

        public int GetSelectedVariantIndex()
        {
            // Returns -1 when no variant is selected, and the first match when several are.
            return Variants.FindIndex(variant => variant.Selected == "1");
        }

        /// <summary>
        /// Clears any other selected variant, so only one is marked as selected.
        /// </summary>
        public void SetSelectedVariantWithIndex(int index)
        {
            // Read first, so an index out of range throws before any existing selection is
            // cleared.
            var chosen = Variants[index];
            Variants.FindAll(variant => variant.Selected == "1").ForEach(variant => variant.Selected = null);
            chosen.Selected = "1";
        }

        public AirDeviceVariant GetSelectedVariant()
        {
            return Variants.Find(variant => variant.Selected == "1");
        }

        public AirDeviceVariant GetVariantById(string id)
        {
            return Variants.Find(variant => variant.ID == id);
        }

        public string GetSelectedVariantUserCode()
        {
            // Needs a selected variant, as do the accessors below; with none, the -1 index throws
            // ArgumentOutOfRangeException.
            return Variants[GetSelectedVariantIndex()].UserCode;
        }

        public int GetSelectedVariantProductCodeAllIndex()
        {
            // Compares the area with ordinal, case-sensitive equality, unlike
            // DBCommon.GetAirDeviceProductCodeAllIndex.
            return Variants[GetSelectedVariantIndex()].ProductCodes.FindIndex(prodCode => prodCode.Area == "ALL");
        }
        public string GetSelectedVariantProductCodeAll()
        {
            // Throws when the selected variant has no ALL code, since the index is then -1.
            return Variants[GetSelectedVariantIndex()].ProductCodes[GetSelectedVariantProductCodeAllIndex()].Value;
        }

        public string GetSelectedVariantId()
        {
            return Variants[GetSelectedVariantIndex()].ID;
        }

        public void SetSelectedVariantId(string id)
        {
            Variants[GetSelectedVariantIndex()].ID = id;
        }

        public string CreateRandomUserCode(string baseValue = "AirD")
        {
            // Example: "AirDevice" is cut to "AirDe" and gets the first five hex digits of a new
            // GUID, giving ten characters; the default "AirD" gives nine.
            if (baseValue.Length > 5)
            {
                baseValue = baseValue.Substring(0, 5);
            }
            return baseValue + Guid.NewGuid().ToString().Substring(0, 5);
        }

        public uint GetCollarLengthFromQmodelParams()
        {
            try
            {
                var modelParams = GetSelectedVariant().GeometryModelParams;

                if (string.IsNullOrEmpty(modelParams)) return 0;

                // Example: "W=600;CL=45;H=300" yields 45, the text between CL= and the next
                // semicolon. A value with no semicolon after it makes Substring throw. That case,
                // a missing selected variant and a non-numeric value all end in 0.
                var index = modelParams.IndexOf("CL=", StringComparison.InvariantCulture);
                if (index >= 0)
                {
                    var valueStart = index + "CL=".Length;
                    var lastParam = modelParams.IndexOf(";", valueStart, StringComparison.InvariantCulture);
                    var collarLength = modelParams.Substring(valueStart, lastParam - valueStart);

                    if (uint.TryParse(collarLength, out var outputLength))
                    {
                        return outputLength;
                    }
                }
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public ModelSource GetModelSource()
        {
            // QModel bytes win over the base64 string, and the local file is used only when both
            // are empty.
            if (QModel != null && QModel.Length != 0)
            {
                return ModelSource.ByteArray;
            }

            if (string.IsNullOrEmpty(GeometryModel64bitEncoded))
            {
                return ModelSource.LocalFile;
            }

            return ModelSource.Base64Model;
        }
    }

    public class AirDeviceDimData
    {
        /// <summary>
        /// This parameterless constructor lets XmlSerializer create instances.
        /// </summary>
        public AirDeviceDimData()
        {

        }

        /// <summary>
        /// Copies all seven values; they are value types, so the copy shares nothing with the
        /// source.
        /// </summary>
        public AirDeviceDimData(AirDeviceDimData airDeviceDimData_)
        {
            Function = airDeviceDimData_.Function;
            D1 = airDeviceDimData_.D1;
            D2 = airDeviceDimData_.D2;
            FlowMin = airDeviceDimData_.FlowMin;
            FlowMax = airDeviceDimData_.FlowMax;
            DpMin = airDeviceDimData_.DpMin;
            DpMax = airDeviceDimData_.DpMax;
        }

        [XmlElement("flow_min_ls")]
        public float FlowMin { get; set; }

        [XmlElement("flow_max_ls")]
        public float FlowMax { get; set; }

        [XmlElement("dp_min_pa")]
        public float DpMin { get; set; }

        [XmlElement("dp_max_pa")]
        public float DpMax { get; set; }

        [XmlElement("D1")]
        public short D1 { get; set; }

        [XmlElement("D2")]
        public short D2 { get; set; }

        [XmlElement("function")]
        public short Function { get; set; }
    }
}
