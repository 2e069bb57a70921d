/*
 * Gathers a list of shared-parameter GUIDs from the CParamDefs definitions for a Revit
 * application; the constructor adds exactly one, the GUID of the SuspensionLength definition.
 * Dispose follows the usual disposable pattern, but releaseResources is empty, so disposing frees
 * nothing.
 */
using System;
using System.Collections.Generic;

namespace Welvidor.RevitCommonUtils
{
    public class CConditionalSharedFamilyParametersCollector: IDisposable
    {
    private List<Guid> m_guids;

    public CConditionalSharedFamilyParametersCollector(Autodesk.Revit.ApplicationServices.Application application)
    {
      
      CSharedParamDef csharedParamDef = null;
      CParamDefs cparamDefs = (CParamDefs) null;
      this.m_guids = new List<Guid>();
      cparamDefs = CParamDefs.instance(application);
       csharedParamDef = cparamDefs.definition(CSharedParamId.SuspensionLength);
      Guid guid = csharedParamDef.guid;
      this.m_guids.Add(guid);
    }

    private void releaseResources()
    {
    }

    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        this.releaseResources();
      }
    }
     
    public  void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize((object) this);
    }

    
    /// <summary>
    /// Returns the stored list itself, so a caller that adds or removes items changes what this
    /// collector holds.
    /// </summary>
    public List<Guid> Guids
    {
      get
      {
        List<Guid> guids = this.m_guids;
        return guids;
      }
    }
  }
}
