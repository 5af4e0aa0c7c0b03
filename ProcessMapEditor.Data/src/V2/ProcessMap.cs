/*
 * Binds a MindFusion FlowChart to process-map data in the version-2 format: LoadMap fills the
 * chart from diagram XML, and SaveMap turns the chart back into that XML. Box and group tags
 * travel inside the diagram XML as "TypeName|value" strings. SerializeTag builds them, and
 * DeSerializeTag parses them and resolves template ids through getTemplate. Links are not part of
 * those tags; they are stored in an extra Links element under each entry of the Boxes section and
 * matched to chart boxes by an Id attribute equal to the box's index. LoadMap has to run before
 * any reading, because it loads the connectors and version-2 templates that the template lookup
 * needs.
 */
using System;
using System.IO;
using System.Xml;
using ProcessMapEditor.Data.Configuration;
using MindFusion.Diagramming.WinForms;
using MindFusion.Diagramming.Xml;

namespace ProcessMapEditor.Data.V2
{
  public class ProcessMap
  {
    private FlowChart _chart;
    private string _xmlData;
    private XmlDocument _xmlDocument;
    /// <summary>
    /// Version-2 templates only. LoadTemplates replaces this list, and it is null until the first
    /// LoadMap.
    /// </summary>
    private ProcessMapItemTemplateList _symbolTemplates;
    /// <summary>
    /// Templates found by id outside _symbolTemplates are kept here, so a template fetched from
    /// DataFactory is found again on later lookups.
    /// </summary>
    private ProcessMapItemTemplateList _symbolTemplatesNotInAdmin;
    private ProcessItemConnector[] _connectors;
    private ProcessItemConnector[] _selectableConnectors;
    /// <summary>
    /// -1 means there is no usable default start connector.
    /// </summary>
    private int _defaultStartConnectorIndex = -1;
    private ProcessMapEditor.Data.ProcessMap _oldProcessMap;

    [CLSCompliant(false)]
    public FlowChart Chart
    {
      get { return _chart; }
    }

    public string XmlData
    {
      get { return _xmlData; }
    }

    public XmlDocument XmlDocument
    {
      get { return _xmlDocument; }
    }

    public ProcessMapItemTemplateList SymbolTemplates
    {
      get { return _symbolTemplates; }
      set { _symbolTemplates = value; }
    }

    public ProcessItemConnector[] Connectors 
    {
      get { return _connectors; }
    }

    public ProcessItemConnector[] SelectableConnectors 
    {
      get 
      {
        // Before LoadConnectors runs, callers get an empty array here rather than null. Connectors
        // has no such fallback.
        if(_selectableConnectors == null)
        {
          _selectableConnectors = new ProcessItemConnector[0];
        }
        return _selectableConnectors;
      }
    }

    public int DefaultStartConnectorIndex 
    {
      get { return _defaultStartConnectorIndex; }
    }

    private ProcessMapEditor.Data.ProcessMap OldProcessMap
    {
      get { return _oldProcessMap; }
      set { _oldProcessMap = value; }
    }

    [CLSCompliant(false)]
    public ProcessMap(FlowChart chart)
    {
      _chart = chart;
      // With Additional, the chart draws each box as usual and then raises DrawBox, so
      // _chart_DrawBox paints on top of the standard drawing.
      _chart.BoxCustomDraw = MindFusion.Diagramming.WinForms.CustomDraw.Additional;
      _chart.DrawBox += new BoxCustomDraw(_chart_DrawBox);
      _oldProcessMap = new ProcessMapEditor.Data.ProcessMap();
      _symbolTemplatesNotInAdmin = new ProcessMapItemTemplateList();
    }

    /// <summary>
    /// Writes a tag as "TypeName|value". A symbol in the new format gives "&lt;type&gt;|104", with
    /// only the template id. An old-format symbol gives
    /// "&lt;type&gt;|*104|Family,size,bold,italic|title|Family,size,bold,italic|comment". A
    /// ProcessItem that is not a symbol gives only the type name, and a missing tag gives "".
    /// </summary>
    private void SerializeTag(object sender, SerializeTagArgs e)
    {
      object tag = null;

      if (e.Object is Group)
      {
        tag = ((Group)e.Object).Tag;
      }
      else if (e.Object is ChartObject)
      {
        tag = ((ChartObject)e.Object).Tag;
      }

      e.Representation = "";

      if (tag != null)
      {
        // The full type name lets DeSerializeTag pass it to Type.GetType.
        e.Representation = tag.GetType().ToString();

        // Compares exact types, so a subclass of ProcessItem takes the generic else branch.
        if (tag.GetType() == typeof(ProcessItem))
        {
          ProcessItem processItem = (ProcessItem)tag;
          if (processItem.ProcessItemType == ProcessItem.ItemType.Symbol)
          {

            if (processItem.Type == ProcessItem.SymbolType.NewFormat)
            {
              e.Representation += "|" + processItem.ProcessMapTemplate.Id;
            }
            else
            {
              e.Representation += "|*" + processItem.ProcessMapTemplate.Id;
              e.Representation += "|" + processItem.TitleFont.FontFamily.Name;
              // A comma decimal separator would clash with the field separator, so it becomes a
              // dot (9,75 becomes "9.75"). A '|' inside title or comment text is written as
              // "&#124;", so it does not shift the fields that follow; ProcessItem turns it back.
              e.Representation += "," + processItem.TitleFont.Size.ToString().Replace(",",".");
              e.Representation += "," + processItem.TitleFont.Bold.ToString();
              e.Representation += "," + processItem.TitleFont.Italic.ToString();
              if (processItem.TitleText == null)
              {
                // An empty segment keeps the later fields at the same positions when the title is
                // null.
                e.Representation += "|";
              }
              else
              {
                e.Representation += "|" + processItem.TitleText.Replace("|", "&#124;");
              }

              e.Representation += "|" + processItem.CommentFont.FontFamily.Name;
              e.Representation += "," + processItem.CommentFont.Size.ToString().Replace(",",".");
              e.Representation += "," + processItem.CommentFont.Bold.ToString();
              e.Representation += "," + processItem.CommentFont.Italic.ToString();

              if (processItem.CommentText == null)
              {
                e.Representation += "|";
              }
              else
              {
                e.Representation += "|" + processItem.CommentText.Replace("|", "&#124;");
              }
            }
          }
        }
        else
        {
          // Other tags are written with their ToString text after the bar.
          e.Representation += "|" + tag;
        }
      }
    }

    /// <summary>
    /// Turns a tag string back into a tag object. It runs during LoadMap's r.Read, after
    /// LoadTemplates, so getTemplate can use _symbolTemplates.
    /// </summary>
    private void DeSerializeTag(object sender, SerializeTagArgs e)
    {
      // A string with no bar, such as "" or a non-symbol ProcessItem's bare type name, gives a
      // ChartObject an empty ProcessItem.
      if (e.Representation.IndexOf("|") < 0)
      {
        if (e.Object is ChartObject)
        {
          ((ChartObject)e.Object).Tag = new ProcessItem();
        }
      }
      else if (e.Representation.IndexOf("|") > 0)
      {
        // Only the first two segments choose the type and value. An old-format ProcessItem reads
        // the remaining segments from the full representation passed to its constructor.
        string type = e.Representation.Split(new char[] { '|' })[0];
        string val = e.Representation.Split(new char[] { '|' })[1];
        // If the name cannot be resolved, t is null, no branch matches, and the tag becomes null.
        // The same holds for any type other than String, Int32 and ProcessItem.
        Type t = Type.GetType(type);

        object o = null;

        if (t == typeof(System.String))
        {
          o = val;
        }
        else if (t == typeof(System.Int32))
        {
          o = XmlConvert.ToInt32(val);
        }
        else if (t == typeof(ProcessItem))
        {
          if (val == null)
          {
            o = new ProcessItem();
          }
          else if (val.Substring(0, 1) == "*")
          {
            int templateId = Convert.ToInt32(val.Substring(1, val.Length - 1));
            o = new ProcessItem(this.getTemplate(templateId), e.Representation);
          }
          else
          {
            // New format: the value is the bare template id, and no text data is passed.
            int templateId = Convert.ToInt32(val);
            o = new ProcessItem(this.getTemplate(templateId), null);
          }
        }

        if (e.Object is Group)
        {
          ((Group)e.Object).Tag = o;
        }
        else
        {
          ((ChartObject)e.Object).Tag = o;
        }
      }
    }

    /// <summary>
    /// Looks up a template in three places: first the version-2 list, then the cache of earlier
    /// misses, then DataFactory. A template fetched from DataFactory is added to the cache, so the
    /// next lookup for that id stops at the second step.
    /// </summary>
    private ProcessMapItemTemplate getTemplate(int id)
    {
      ProcessMapItemTemplate template = _symbolTemplates.GetItemById(id);
      if (template == null)
      {
        template = _symbolTemplatesNotInAdmin.GetItemById(id);
        if (template == null)
        {
          template = DataFactory.Instance.GetTemplateById(id);
          _symbolTemplatesNotInAdmin.Add(template);
        }
      }
      return template;
    }

    private void LoadConnectors()
    {
      this._selectableConnectors = ProcessItemConnector.SelectableProcessItemConnectorArr;
      this._connectors = ProcessItemConnector.ProcessItemConnectorArr;
      // The default index is kept only if the connector at that position can still be found by
      // name; otherwise it becomes -1.
      this._defaultStartConnectorIndex = ProcessItemConnector.GetDefaultProcessItemConnectorIndex();
      if(
        ProcessItemConnector.GetProcessItemConnector(this._connectors[this._defaultStartConnectorIndex].Name) == null )
      {
        this._defaultStartConnectorIndex = -1;
      }
    }

    /// <summary>
    /// Loads all templates marked with version 2
    /// </summary>
    private void LoadTemplates()
    {
      // Rebuilds the list from scratch on every call, keeping each template whose SVG document
      // reports version 2.
      ProcessMapItemTemplateList templates = new ProcessMapItemTemplateList();
      ProcessMapItemTemplateList symbolTemplates = DataFactory.Instance.MapItemTemplates;

      foreach (ProcessMapItemTemplate template in symbolTemplates)
      {
        try
        {
          if (template.SvgIconImage.SvgDocument.Version == 2)
          {
            templates.Add(template);
          }
        }
        catch (Exception ex)
        {
          // Any failure stops the whole load as an ApplicationException carrying only the original
          // message.
          throw new ApplicationException(ex.Message);
        }
      }
      this._symbolTemplates = templates;
    }

    /// <summary>
    /// Returns true when the chart was filled, or when xmlData is null. Returns false only for
    /// old-format data while JustInTimeConversion is off. Connectors and templates are reloaded on
    /// every call, even when xmlData is null.
    /// </summary>
    public bool LoadMap(string xmlData)
    {
      this.LoadConnectors();
      LoadTemplates();

      if (xmlData == null)
      {
        return true;
      }

      bool isOldFormat = false;

      // Old-format data holds a "<ProcessMap" root, with or without an XML declaration before it.
      if (xmlData != null && xmlData.IndexOf("<ProcessMap") >= 0)
      {
        isOldFormat = true;
      }

      // These display and grid settings are applied to the chart whether the data is version 2 or
      // old format.
      _chart.AntiAlias = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
      _chart.ShadowsStyle = MindFusion.Diagramming.WinForms.ShadowsStyle.None;
      _chart.ShadowOffsetX = 0;
      _chart.ShadowOffsetY = 0;
      _chart.ArrowCrossings = MindFusion.Diagramming.WinForms.ArrowCrossings.Arcs;
      _chart.AllowSplitArrows = true;

      // Grid
      if (DataFactory.Instance.Configuration.GridMode == Configuration.GridMode.None)
      {
        _chart.ShowGrid = false;
        _chart.AlignToGrid = false;
      }
      else if (DataFactory.Instance.Configuration.GridMode == Configuration.GridMode.Dots)
      {
        // Dots shows the grid and snaps to it; the chart's GridStyle is left as it was. Lines
        // switches the style to lines. Hidden snaps to an invisible grid of the same size.
        _chart.ShowGrid = true;
        _chart.AlignToGrid = true;
        _chart.GridSizeX = DataFactory.Instance.Configuration.GridSize;
        _chart.GridSizeY = DataFactory.Instance.Configuration.GridSize;
      }
      else if (DataFactory.Instance.Configuration.GridMode == Configuration.GridMode.Lines)
      {
        _chart.ShowGrid = true;
        _chart.AlignToGrid = true;
        _chart.GridStyle = GridStyle.Lines;
        _chart.GridSizeX = DataFactory.Instance.Configuration.GridSize;
        _chart.GridSizeY = DataFactory.Instance.Configuration.GridSize;
      }
      else if (DataFactory.Instance.Configuration.GridMode == Configuration.GridMode.Hidden)
      {
        _chart.ShowGrid = false;
        _chart.AlignToGrid = true;
        _chart.GridSizeX = DataFactory.Instance.Configuration.GridSize;
        _chart.GridSizeY = DataFactory.Instance.Configuration.GridSize;
      }

      if (xmlData != null)
      {
        if (!isOldFormat)
        {
          // The MindFusion reader takes a stream, so the string is written into memory first. The
          // flush matters, because otherwise bytes could still sit in the writer's buffer.
          MemoryStream stream = new MemoryStream();
          StreamWriter sw = new StreamWriter(stream);
          sw.Write(xmlData);
          sw.Flush();

          // The stream is rewound because the writer left the position at its end.
          stream.Position = 0;

          MindFusion.Diagramming.Xml.XmlReader r = new MindFusion.Diagramming.Xml.XmlReader(_chart);
          // The handler must be attached before Read, since tags are rebuilt while the boxes are
          // read.
          r.DeserializeTag += new SerializeTagEvent(DeSerializeTag);
          r.Read(stream);
          // The same XML is parsed a second time to reach the Links elements that SaveMap adds,
          // which the chart reader does not turn into tags.
          _xmlDocument = new XmlDocument();
          _xmlDocument.XmlResolver = null;
          _xmlDocument.LoadXml(xmlData);

          for (int i = 0; i < _chart.Boxes.Count; i++)
          {
            if (_chart.Boxes[i].Tag != null)
            {
              if (_chart.Boxes[i].Tag.GetType() == typeof(ProcessItem))
              {
                ProcessItem processItem = (ProcessItem)_chart.Boxes[i].Tag;
                // Whether other arrows are routed around this box follows the item's AffectRouting
                // setting.
                _chart.Boxes[i].Obstacle = processItem.AffectRouting;
                // Boxes saved with the DashFrame handle style are switched to InvisibleMove.
                if (_chart.Boxes[i].HandlesStyle == HandlesStyle.DashFrame)
                {
                  _chart.Boxes[i].HandlesStyle = HandlesStyle.InvisibleMove;
                }

                if (processItem.ProcessItemType == ProcessItem.ItemType.Text)
                {
                  // The item is rebuilt from the chart and box; the new reference itself is not
                  // kept here.
                  ProcessItem productTextControl = new ProcessItem(_chart, _chart.Boxes[i]);
                }

                else if (processItem.ProcessItemType == ProcessItem.ItemType.Symbol)
                {
                  ProcessItem productTextControl = null;

                  // The symbol is rebuilt from its template. For the old format, the fonts and
                  // texts parsed from the tag string are copied onto the new item, because the
                  // template alone does not supply them.
                  productTextControl = new ProcessItem(_chart, _chart.Boxes[i], processItem.ProcessMapTemplate);
                  if (processItem.Type == ProcessItem.SymbolType.OldFormat)
                  {
                    productTextControl.TitleFont = processItem.TitleFont;
                    productTextControl.TitleText = processItem.TitleText;
                    productTextControl.CommentFont = processItem.CommentFont;
                    productTextControl.CommentText = processItem.CommentText;
                  }
                 
                  XmlNode boxes = _xmlDocument.SelectSingleNode("/Diagram/Boxes");

                  for (int b = 0; b < boxes.ChildNodes.Count; b++)
                  {
                    XmlNode item = boxes.ChildNodes.Item(b);
                    XmlNode idNode = item.Attributes.GetNamedItem("Id");
                    // Matches an XML box entry to chart box i by its Id attribute. This relies on
                    // the Id values equalling the boxes' positions in _chart.Boxes.
                    if (Convert.ToInt32(idNode.Value) == i)
                    {
                      for (int x = 0; x < item.ChildNodes.Count; x++)
                      {
                        if (item.ChildNodes.Item(x).Name == "Links")
                        {
                          ProcessItemLinks il = new ProcessItemLinks();
                          XmlNodeList links = item.ChildNodes.Item(x).ChildNodes;
                          foreach (System.Xml.XmlNode link in links)
                          {
                            string name = link.Attributes.GetNamedItem("Name").Value;
                            string data = link.Attributes.GetNamedItem("Data").Value;
                            string type = link.Attributes.GetNamedItem("Type").Value;

                            DocumentTypes docType = DocumentTypes.None;

                            // Maps by substring: "XLS" gives Excel, "DOC" Word, "PDF" Pdf and
                            // "PPT" Powerpoint. Anything else, including the "HTM" that SaveMap
                            // writes, gives EPiPage, and a missing Type attribute gives None.
                            if (type != null)
                            {
                              if (type.IndexOf("XLS") >= 0)
                              {
                                docType = DocumentTypes.Excel;
                              }
                              else if (type.IndexOf("DOC") >= 0)
                              {
                                docType = DocumentTypes.Word;
                              }
                              else if (type.IndexOf("PDF") >= 0)
                              {
                                docType = DocumentTypes.Pdf;
                              }
                              else if (type.IndexOf("PPT") >= 0)
                              {
                                docType = DocumentTypes.Powerpoint;
                              }
                              else
                              {
                                docType = DocumentTypes.EPiPage;
                              }
                            }
                            il.Add(new ProcessItemLink(name, data, docType));
                          }
                          productTextControl.Links = il;
                          productTextControl.VisualizeLinks(_chart.Boxes[i]);
                        }
                      }
                    }
                  }
                }
              }
            }
          }

          // Resolve Connections
          for (int i = 0; i < _chart.Arrows.Count; i++)
          {

            // The anchor indices read from the XML are cleared and then set back, so they are
            // assigned again after every box and its tag has been rebuilt.
            int origin = _chart.Arrows[i].OrgnAnchor;
            int destination = _chart.Arrows[i].DestAnchor;

            _chart.Arrows[i].OrgnAnchor = -1;
            _chart.Arrows[i].DestAnchor = -1;

            _chart.Arrows[i].OrgnAnchor = origin;
            _chart.Arrows[i].DestAnchor = destination;
          }
          // A freshly loaded map starts out unmodified.
          _chart.Dirty = false;
        }
        else
        {
          // Old-format data is converted into the chart only when the configuration allows it. On
          // this path _xmlDocument is not set.
          if(DataFactory.Instance.Configuration.JustInTimeConversion)
          {
            ProcessMapConversionUtil conversionUtil =
              new ProcessMapConversionUtil(this._chart);
            conversionUtil.LoadOldMap(xmlData, this._chart);
          }
          else
          {
            return false;
          }
        }
      }
      return true;
    }
    /// <summary>
    /// Returns the chart as diagram XML, with each ProcessItem box's links added under its entry in
    /// Boxes. Afterwards the chart is marked unmodified and nothing is left selected.
    /// </summary>
    public string SaveMap()
    {
      _chart.Selection.Clear();
      MindFusion.Diagramming.Xml.XmlWriter w = new MindFusion.Diagramming.Xml.XmlWriter(_chart);
      w.SerializeTag += new SerializeTagEvent(SerializeTag);
      // No images and no XML declaration are written; the tag strings come from the SerializeTag
      // handler.
      w.Options.WriteImages = false;
      w.Options.WriteXMLDecl = false;
      w.Options.CustomTagSerialization = false;

      MemoryStream m = new MemoryStream();

      // The first pass is written as UTF-16 and indented with three spaces per level.
      System.Xml.XmlTextWriter xmlWriter = new XmlTextWriter(m, System.Text.Encoding.Unicode);
      xmlWriter.Formatting = Formatting.Indented;
      xmlWriter.Indentation = 3;
      xmlWriter.IndentChar = ' ';
      w.Write(xmlWriter);

      m.Flush();
      _chart.Dirty = false;
      StreamReader sr = new StreamReader(m);
      // Rewound so the reader starts at the beginning of what was just written; the reader detects
      // the encoding from the byte-order mark.
      m.Position = 0;
      XmlDocument doc = new XmlDocument();
      doc.LoadXml(sr.ReadToEnd());

      // parse the document and add appropriate links to items
      XmlNode boxes = doc.SelectSingleNode("/Diagram/Boxes");

      // For each XML box entry, every chart box is scanned for the one whose index equals the
      // entry's Id, the same rule LoadMap uses to read links back.
      foreach (XmlNode item in boxes.ChildNodes)
      {
        int n = 0;
        for (int i = 0; i < _chart.Boxes.Count; i++)
        {
          Box b = _chart.Boxes[i];
          if (b.Tag.GetType() == typeof(ProcessItem) &&
            Convert.ToInt32(item.Attributes.GetNamedItem("Id").Value) == i)
          {
            ProcessItem productTextControl = (ProcessItem)b.Tag;

            if (productTextControl != null)
            {
              // Add links to Xml
              XmlElement links = doc.CreateElement("Links");

              if (productTextControl.Links != null)
              {
                foreach (ProcessItemLink link in productTextControl.Links)
                {
                  XmlElement l = doc.CreateElement("Link");
                  XmlAttribute name = doc.CreateAttribute("Name");
                  name.Value = link.Name;
                  XmlAttribute data = doc.CreateAttribute("Data");
                  data.Value = link.Data;

                  XmlAttribute type = doc.CreateAttribute("Type");
                  // The reverse of LoadMap's mapping: EPiPage and every other type are written as
                  // "HTM", which loads back as EPiPage.
                  if (link.Type == DocumentTypes.Excel)
                  {
                    type.Value = "XLS";
                  }
                  else if (link.Type == DocumentTypes.Word)
                  {
                    type.Value = "DOC";
                  }
                  else if (link.Type == DocumentTypes.Pdf)
                  {
                    type.Value = "PDF";
                  }
                  else if (link.Type == DocumentTypes.Powerpoint)
                  {
                    type.Value = "PPT";
                  }
                  else
                  {
                    type.Value = "HTM";
                  }

                  l.Attributes.Append(name);
                  l.Attributes.Append(data);
                  l.Attributes.Append(type);

                  links.AppendChild(l);
                  n++;
                }
              }
              // Count holds the number of Link children; a box with no links still gets an empty
              // Links element with Count "0".
              XmlAttribute count = doc.CreateAttribute("Count");
              count.Value = n.ToString();
              links.Attributes.Append(count);

              item.AppendChild(links);
            }
          }
        }
      }

      // The edited document is saved to a fresh stream and read back to produce the returned
      // string.
      m = new MemoryStream();
      doc.Save(m);
      m.Flush();
      sr = new StreamReader(m);
      m.Position = 0;
      return sr.ReadToEnd();
    }

    /// <summary>
    /// Collects searchable text from every ProcessItem box's title and comment and from every
    /// arrow's text. Each part is prefixed by a space: a box titled "Start" with comment "Init" and
    /// an arrow "Yes" give " Start Init Yes". An empty chart gives "".
    /// </summary>
    public string GetSearchData()
    {
      string ret = "";

      foreach (Box box in this._chart.Boxes)
      {
        if (box.Tag.GetType() == typeof(ProcessItem))
        {
          ProcessItem productTextControl = (ProcessItem)box.Tag;
          if (productTextControl.TitleText != null && productTextControl.TitleText.Length > 0)
          {
            ret += " " + productTextControl.TitleText;
          }
          if (productTextControl.CommentText != null && productTextControl.CommentText.Length > 0)
          {
            ret += " " + productTextControl.CommentText;
          }
        }
      }
      foreach (Arrow arrow in this._chart.Arrows)
      {
        if (arrow.Text.Length > 0)
        {
          ret += " " + arrow.Text;
        }
      }
      return ret;
    }

    /// <summary>
    /// Only boxes whose text begins with '*' are painted by their ProcessItem, on top of the
    /// chart's own drawing of the box.
    /// </summary>
    private void _chart_DrawBox(object sender, BoxDrawArgs e)
    {
      if (e.Box.Text.Length > 0 && e.Box.Text.Substring(0, 1) == "*")
      {
        ProcessItem productTextControl = (ProcessItem)e.Box.Tag;
        if (productTextControl != null)
        {
          productTextControl.Render(e.Graphics);
        }
      }
    }
  }
}
