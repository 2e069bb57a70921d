/*
 * Reads template data for one family category and part type from the template catalogue and
 * exposes it through properties. loadParametersToProperties must run first: it looks up the main,
 * nested and radial-array templates and builds three parameter dictionaries. Until then the
 * template names, connector holder and dictionaries stay null. The properties hand out the stored
 * strings and the live dictionary instances, and isValid is virtual and returns true here.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB; 

namespace Welvidor.RevitCommonUtils
{
    public class CTemplateResourceReaderXML : ITemplateResourceReader
    {
           

    private string m_genaricTempName;
    private string m_familyCategory;
    private string m_templateXMLFileName;
    private string m_connectorHolder;
    private int m_templateID;
    private int m_partTypeID;
    private int m_hostType;
    private int m_geomType;
    private CParamDefs m_paramDef;
    private parameterValidity m_paramValidity;
    private Dictionary<string, CFamilyParamDef> m_familyParams;
    private Dictionary<string, CParamDef> m_familyCateParams;
    private Dictionary<string, CSharedParamDef> m_familyShiredParams;
    private string m_genericNestedTempName;
    private string m_genericRadialArrayTempName;
    /// <summary>
    /// Fills the template names, connector holder and template parameters of this reader's
    /// category and part class from the template catalogue. False when no single template matches.
    /// </summary>
    public bool loadParametersToProperties()
    {
      // The main template is matched on category, part type, host type and geometry type. When
      // none is found, the method returns before changing any field, so values from an earlier
      // load stay in place.
      Welvidor.TemplateUtils.CTemplate template = Welvidor.TemplateUtils.TemplateXMLDB.getTemplate(m_familyCategory, m_partTypeID, m_hostType, m_geomType);
      if (template == null)
      {
        return false;
      }
      m_genaricTempName = template.Name;
      m_connectorHolder = template.ConnectorHolder;
      // Nested and radial-array templates are looked up by category and part type only. Either may
      // be absent, which leaves its name null.
      Welvidor.TemplateUtils.CNestedTemplate nested = Welvidor.TemplateUtils.TemplateXMLDB.getNestedTemplate(m_familyCategory, m_partTypeID);
      m_genericNestedTempName = nested != null ? nested.Name : null;
      Welvidor.TemplateUtils.CRadialArrayTemplate radial = Welvidor.TemplateUtils.TemplateXMLDB.getRadialArrayTemplate(m_familyCategory, m_partTypeID);
      m_genericRadialArrayTempName = radial != null ? radial.Name : null;

      // Each call builds new dictionaries, so references taken from an earlier load keep their old
      // contents.
      m_familyCateParams = new Dictionary<string, CParamDef>();
      foreach (CParamDef def in Welvidor.TemplateUtils.TemplateXMLDB.getParamter(m_familyCategory, m_partTypeID))
      {
        // Keyed by the parameter id as text, so a repeated id keeps the last definition.
        m_familyCateParams[def.paramId.ToString()] = def;
      }
      m_familyParams = new Dictionary<string, CFamilyParamDef>();
      m_familyShiredParams = new Dictionary<string, CSharedParamDef>();
      // Without a CParamDefs instance, the family and shared dictionaries stay empty but are not
      // null.
      if (m_paramDef != null)
      {
        foreach (CFamilyParamDef def in m_paramDef.getFamilyParameters(m_partTypeID, false))
        {
          // Keyed by name, so a later definition with the same name replaces an earlier one; the
          // shared loop below works the same way.
          m_familyParams[def.name] = def;
        }
        foreach (CSharedParamDef def in m_paramDef.getSharedParameters(m_partTypeID, false))
        {
          m_familyShiredParams[def.name] = def;
        }
      }
      return true;
    }

    public virtual bool isValid()
    {
      bool flag = true;

        return flag;
    }
         

    
    public string FamilyCategory
    {
      get
      {
        string familyCategory = this.m_familyCategory;
        return familyCategory;
      }
    }

    
    public string GenaricTemplateName
    {
      get
      {
        string genaricTempName = this.m_genaricTempName;
        return genaricTempName;
      }
    }

     
     public string ConnectorHolder
     {
     get
     {
     string connectorHolder = this.m_connectorHolder;
     return connectorHolder;
     }
     }
      
    public Dictionary<string, CFamilyParamDef> FamilyParams
    {
      get
      {
        Dictionary<string, CFamilyParamDef> familyParams = this.m_familyParams;
        return familyParams;
      }
    }
    
    public Dictionary<string, CParamDef> BuiltInParameters
    {
      get
      {
        Dictionary<string, CParamDef> familyCateParams = this.m_familyCateParams;
        return familyCateParams;
      }
    }

    
    public Dictionary<string, CSharedParamDef> FamilySharedParameters
    {
      get
      {
        Dictionary<string, CSharedParamDef> familyShiredParams = this.m_familyShiredParams;
        return familyShiredParams;
      }
    }

      public string GenericNestedTemplateName
      {
          get
          {
              string genericNestedTempName = this.m_genericNestedTempName;
              return genericNestedTempName;
          }
      }
      

      
      public string GenericRadialArrayTemplateName
      {
          get
          {
              string radialArrayTempName = this.m_genericRadialArrayTempName;
              return radialArrayTempName;
          }
      }
      
     
    }
}
