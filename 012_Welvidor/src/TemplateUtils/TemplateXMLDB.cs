/*
 * Template and parameter lookups run against a TemplateDataBase that readrXML deserializes once
 * from the resource text reader and caches in a static field. Every public lookup calls readrXML
 * first, so callers need no setup step. Parameter lookups turn XML parameter entries bound to a
 * part class id or a category name into CParamDef objects whose ids come from parsing
 * BuiltInParameter names. Template, nested-template and radial-array-template lookups collect the
 * entries bound to the requested part class id and/or category, and return one only when exactly
 * one match is found, otherwise null. The plain template lookups also copy the matching binding's
 * ConnectorHolder onto the cached template object itself.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Xml;

namespace Welvidor.TemplateUtils
{
    using RevitCommonUtils;

    public class TemplateXMLDB
    {
        /// <summary>
        /// The cached database stays null until the first readrXML call deserializes it, and is
        /// then shared by all lookups for the life of the process.
        /// </summary>
        private static TemplateDataBase m_templateDB;
        /// <summary>
        /// Read only once by readrXML; a StringReader is used up by reading, so later lookups rely
        /// on the cache in m_templateDB.
        /// </summary>
        private static StringReader m_textReader = CResourcesXMLManger.TemplateXML;
        
        private static string m_xmlFilePath = @"E:\Revit\RevitCommonUtils\RevitCommonUtils\Xml\TemplatesXML.xml";

        //根据分类ID返回参数定义
        private static List<CParamDef> getParamter(int partClassId)
        {
            List<CParamDef> paramDefs =   null;
            CXMLParameterDef xmldef = null;
            CPartClassIdBinding sinPClassID = null;
            CParamDef tempparamDef = null;
            readrXML();

            // Adds one CParamDef per matching part class binding, so a parameter that lists the
            // same id twice yields two entries. Enum.Parse throws on a BuiltInParameter name that
            // is not a member of the enum. Each binding carries the XML default value, with both
            // flags false and an empty last string.
            paramDefs = new List<CParamDef>();

            foreach (CXMLParameterDef def in m_templateDB.Parameters)
            {
                xmldef = def;
                foreach (CPartClassIdBinding clsidbind in def.PartClassList)
                {
                    sinPClassID = clsidbind;
                    if (sinPClassID.PartClassID == partClassId)
                    {
                        tempparamDef = new CParamDef();
                        tempparamDef.paramId = (int)Enum.Parse(typeof(Autodesk.Revit.DB.BuiltInParameter), xmldef.BuiltInParameter);
                        tempparamDef.partClassBindings.Add(new CPartClassBinding(partClassId, false, false, sinPClassID.DefaultValue, ""));
                        paramDefs.Add(tempparamDef);
                    }
                }
            }
            return paramDefs;
        }

        //根据类别返回参数定义 类别为字符串的
        private static List<CParamDef> getParamter(string category)
        {
            List<CParamDef> paramDefs =   null;
            CXMLParameterDef xmldef = null;
            CBuiltInCategoryBinding SingleCBindID = null;
            CParamDef tempparamDef = null;
            readrXML();

            // Works like the part class lookup, but matches the category string exactly
            // (case-sensitive) and also parses it into a BuiltInCategory, so a category name that
            // is not a valid enum member throws.
            paramDefs = new List<CParamDef>();

            foreach (CXMLParameterDef def in m_templateDB.Parameters)
            {
                xmldef = def;
                foreach (CBuiltInCategoryBinding cidbind in def.CateList)
                {
                    SingleCBindID = cidbind;
                    if (SingleCBindID.BuiltInCategory == category)
                    {
                        tempparamDef = new CParamDef();
                        tempparamDef.paramId = (int)Enum.Parse(typeof(Autodesk.Revit.DB.BuiltInParameter), xmldef.BuiltInParameter);
                        tempparamDef.categoryBindings.Add(new CCategoryBinding((Autodesk.Revit.DB.BuiltInCategory)Enum.Parse(typeof(Autodesk.Revit.DB.BuiltInCategory), category), false, false, SingleCBindID.DefaultValue, ""));
                        paramDefs.Add(tempparamDef);
                    }
                }
            }
            return paramDefs;
        }

        public static List<CParamDef> getParamter(string category, int partClassId)
        {
            List<CParamDef> resultParamerDef = null;
            List<CParamDef> paramDefs   = null;
            readrXML();
            // Part-class results come first and category results are appended with no
            // deduplication, so a parameter bound to both yields two CParamDef entries.
            paramDefs = getParamter(partClassId);
            resultParamerDef = getParamter(category);
            if (resultParamerDef.Count > 0)
            {
                paramDefs.AddRange(resultParamerDef);
            }
            return paramDefs;
        }

        public static CTemplate getTemplate(int partClassId, int hostType, int geomType)
        {
            CTemplate template = null;
            List<CTemplate> list = null;
            CTemplate returnone = null;
            CPartClassIdBinding PIDBind = null;
            readrXML();
            list = new List<CTemplate>();

            foreach (CTemplate tml in m_templateDB.Templates)
            {
                template = tml;
                // Only templates with matching host and geometry types are considered; a template
                // bound to the id more than once is added more than once and then fails the
                // single-match rule.
                if (template.HostType == hostType && template.GeomType == geomType)
                {
                    foreach (CPartClassIdBinding pclassid in template.PartClassList)
                    {
                        PIDBind = pclassid;
                        if (PIDBind.PartClassID == partClassId)
                        {
                            // Writes onto the shared cached template, so the ConnectorHolder stays
                            // set on that object for later lookups.
                            template.ConnectorHolder = PIDBind.ConnectorHolder;
                            list.Add(template);
                        }
                    }
                }

            }

            // Zero matches and several matches both give null; for example, two templates with the
            // same host type, geometry type and id return null.
            if (list.Count == 1)
            {
                returnone = list[0];
                return returnone;
            }
            else return null;

        }

        public static CTemplate getTemplate(string category, int hostType, int geomType)
        {
            CTemplate template = null;
            List<CTemplate> list   = null;
            CTemplate returnone = null;
            CBuiltInCategoryBinding CIDBind = null;
            readrXML();
            list = new List<CTemplate>();

            foreach(CTemplate tml in m_templateDB.Templates)
            {
                template = tml;
                if (template.HostType == hostType && template.GeomType == geomType)
                {
                    foreach (CBuiltInCategoryBinding cid in template.CateList)
                    {
                        CIDBind = cid;
                        if (CIDBind.BuiltInCategory == category)
                        {
                            template.ConnectorHolder = CIDBind.ConnectorHolder;
                            list.Add(template);
                        }
                    }
                }

            }

            if (list.Count == 1)
            {
                returnone = list[0];
                return returnone;
            }
            else return null;

        }

        //根据ID与类别返回模板
        public static CTemplate getTemplate(string category, int partClassId, int hostType, int geomType)
        {
            CTemplate template  = null;
            List<CTemplate> list   = null;
            CBuiltInCategoryBinding  SingleCIDBind = null;
            CPartClassIdBinding  SinglePIDBind = null;
            CTemplate returnone = null;
            readrXML();
            list = new List<CTemplate>();

            foreach (CTemplate tml in m_templateDB.Templates)
            {
                
                template = tml;
                // A template can match by part class id, by category or by both. Category matches
                // are added only if not already listed, and when both match, the category
                // binding's ConnectorHolder is the one left on the template.
                if (template.HostType == hostType
                    && template.GeomType == geomType)
                {

                    foreach (CPartClassIdBinding pclassid in template.PartClassList)
                    {
                        SinglePIDBind = pclassid;
                        if (SinglePIDBind.PartClassID == partClassId)
                        {
                            template.ConnectorHolder = SinglePIDBind.ConnectorHolder;
                            list.Add(template);

                        }
                        
                    }
                    foreach (CBuiltInCategoryBinding cid in template.CateList)
                    {
                        SingleCIDBind = cid;
                        if (String.Equals(SingleCIDBind.BuiltInCategory, category))
                        {
                            template.ConnectorHolder = SingleCIDBind.ConnectorHolder;
                            if (!list.Contains(template))
                                list.Add(template);
                        }
                        
                    }
                }
            }

            // Also null when one template matches the id and a different one matches the category.
            if (list.Count == 1)
            {
                returnone = list[0];
                return returnone;
            }
            else return null;

        }

        //读取XML
        public static bool readrXML()
        {
            object tempADB = null;
            XmlSerializer xmlserializer =  null;

            // Deserializes only while the cache is empty and returns true whether or not anything
            // was read; the lookups need m_templateDB, so the resource reader must be non-null on
            // first use.
            if (m_textReader != null && m_templateDB == null)
            {
                xmlserializer = new XmlSerializer(typeof(TemplateDataBase));
                tempADB = xmlserializer.Deserialize(m_textReader);
                m_templateDB = (TemplateDataBase)tempADB;
            }


            return true;
        }

        //根据类别ID，从TemplateDataBase获取CNestedTemplate
        public static CNestedTemplate getNestedTemplate(string category, int partClassId)
        {
            CNestedTemplate singleCNestedTemplate =  null;
            List<CNestedTemplate> cNesteTmpList =   null;
            CNestedTemplate returnone  = null;
            CBuiltInCategoryBinding singleBuiltInCateBinding  = null;
            CPartClassIdBinding partClassIDBinding   = null;
            readrXML();

            cNesteTmpList = new List<CNestedTemplate>();
            // Unlike getTemplate, no host or geometry type filter applies and no ConnectorHolder
            // is copied. Part class matches are added once per matching binding, category matches
            // only if the template is not already listed.
            foreach (CNestedTemplate MultiTml in m_templateDB.NestedTemplates)
            {
                
                    foreach (CPartClassIdBinding ids in MultiTml.PartClassList)
                    {
                        partClassIDBinding = ids;
                        if (partClassIDBinding.PartClassID == partClassId)
                        {
                            cNesteTmpList.Add(MultiTml);

                        }
                       
                    }
                    foreach (CBuiltInCategoryBinding cids in MultiTml.CateList)
                    {
                        singleBuiltInCateBinding = cids;
                        if (String.Equals(singleBuiltInCateBinding.BuiltInCategory, category) && !cNesteTmpList.Contains(MultiTml))
                        {
                            cNesteTmpList.Add(MultiTml);
                        }
                       
                    }
            }
            
            if (cNesteTmpList.Count == 1)
            {
                returnone = cNesteTmpList[0];
                return returnone;
            }
            else return null;

        }


        //根据类别ID，从TemplateDataBase获取RadialArrayTemplate
        public static CRadialArrayTemplate getRadialArrayTemplate(string category, int partClassId)
        {
            CRadialArrayTemplate singleRadialArrayTemplate = null;
            List<CRadialArrayTemplate> ralArrayList = null;
            CRadialArrayTemplate returnone = null;
            CBuiltInCategoryBinding singleBuiltInCateBinding = null;
            CPartClassIdBinding partClassIDBinding = null;
            readrXML();

            ralArrayList = new List<CRadialArrayTemplate>();
            // Uses the same matching and single-result rule as getNestedTemplate, applied to the
            // radial array templates.
            foreach (CRadialArrayTemplate RadialArrTml in m_templateDB.RadialArrayTemplates)
            {

                foreach (CPartClassIdBinding ids in RadialArrTml.PartClassList)
                {
                    partClassIDBinding = ids;
                    if (partClassIDBinding.PartClassID == partClassId)
                    {
                        ralArrayList.Add(RadialArrTml);

                    }

                }
                foreach (CBuiltInCategoryBinding cids in RadialArrTml.CateList)
                {
                    singleBuiltInCateBinding = cids;
                    if (String.Equals(singleBuiltInCateBinding.BuiltInCategory, category) && !ralArrayList.Contains(RadialArrTml))
                    {
                        ralArrayList.Add(RadialArrTml);
                    }

                }
            }

            if (ralArrayList.Count == 1)
            {
                returnone = ralArrayList[0];
                return returnone;
            }
            else return null;
        }
    }
}
