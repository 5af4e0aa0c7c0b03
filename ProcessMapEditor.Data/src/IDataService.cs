using System;
using ProcessMapEditor.Data.Configuration;

namespace ProcessMapEditor.Data
{
    /// <summary>
    /// The V3 data service: maps, settings and templates. The server's data services and its web
    /// service implement it; a V3 ProcessItem fetches its template from the service set with
    /// Context&lt;IDataService&gt;, so the contract lives with the data model.
    /// </summary>
    public interface IDataService
    {
        ProcessMapItemTemplate GetTemplate(int templateId);

        ProcessMapItemTemplateList GetAllTemplates();

        string LoadProcessMap(string identifier);

        string SaveProcessMap(string identifier, string xmlDefinition);

        EditorConfiguration GetConfiguration();

        void SaveConfiguration(EditorConfiguration configuration);

        string[] GetAllLanguages();

        string GetProcessMapName(string identifier);

        string DiagnosticsTest();

        DateTime Ping();
    }
}
