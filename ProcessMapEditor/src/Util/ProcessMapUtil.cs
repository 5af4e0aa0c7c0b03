/*
 * Reads the "XMLDefinition" property of a page fetched through the process map service and writes
 * an edited value back to that page. The load caches the fetched page in a field, and the update
 * changes and saves that cached page with ForceCurrentVersion, so a load must come first.
 */
using System;
using System.Windows.Forms;
using ProcessMapEditor.Data;
using ProcessMapEditor.Data.WebServices;

namespace ProcessMapEditor.Util
{
  public class ProcessMapUtil
  {
    RawPage PageProcessMap;

    public ProcessMapUtil()
    {
    }

    public string ProcessMapLoad_EPiServer(int iPageID)
    {
      return ProcessMapLoad_EPiServer(iPageID, -1);
    }

    /// <summary>
    /// Failures are passed on to the caller, so an empty result means an empty definition.
    /// </summary>
    public string ProcessMapLoad_EPiServer(int iPageID, int WorkPageID)
    {
      PageReference objPageReference = new PageReference();
      objPageReference.ID = iPageID;
      // -1 means no work version, so WorkID is left unset; any other value, including 0, is
      // assigned.
      if (WorkPageID != -1)
      {
        objPageReference.WorkID = WorkPageID;
      }
      PageProcessMap = DataFactory.Instance.ProcessMapService.GetPage(objPageReference);
      return DataFactory.GetPropertyValue(PageProcessMap.Property, "XMLDefinition");
    }

    public void ProcessMapUpdate_EPiServer(string XMLString)
    {
      RawProperty objRawProperty = DataFactory.GetProperty(PageProcessMap.Property, "XMLDefinition");
      objRawProperty.Value = XMLString;
      objRawProperty.IsModified = true;
      objRawProperty.IsNull = false;
      DataFactory.Instance.ProcessMapService.Save(PageProcessMap, SaveAction.ForceCurrentVersion);
    }

  }
}
