namespace ProcessMapEditor
{
  /// <summary>
  /// Interface representing incoming values and methods of the active process map control.
  /// All the process data is loaded by the host container control and set or invoked by this interface.
  /// </summary>
  public interface IProcessMapControlCOMIncoming
  {
    #region Incoming Parameters

    /// <summary>
    /// Page ID of Active Process Map was opened in EPiServer (Start Page).
    /// </summary>
    int StartPageId { set; get; }

    /// <summary>
    ///  Page Work ID of Active Process Map was opened in EPiServer (Start Page). 
    ///  Optional parameter
    /// </summary>
    int StartWorkPageId { set; get; }

    /// <summary>
    /// Selected link property value when new link selected or inserted.
    /// Query string representation of link in EPiServer.
    /// </summary>
    string OpenLink { set; get; }

    /// <summary>
    /// Selected link property value when new link selected or inserted.
    /// Query string representation of link for EPiServer 5 (w/window)
    /// </summary>
    string LinkTool { set; get; }

    /// <summary>
    /// Selected link property value when new link selected or inserted.
    /// Query string representation of link for EPiServer 5 (w/dialog)
    /// </summary>
    string LinkToolText { set; get; }

    /// <summary>
    /// Selected link property value when new link selected or inserted.
    /// Query string representation of link from Link Tool
    /// </summary>
    string LinkToolReturn { set; get; }

    /// <summary>
    /// Loaded Active Process Map XML Raw Definition Filename
    /// </summary>
    string ProcessMapOriginalFilename { set; get; }

    /// <summary>
    /// New Save As XML Filename
    /// </summary>
    string ProcessMapNewFilename { set; get; }

    /// <summary>
    /// Read-only: the host can ask whether the map has been changed but cannot set it.
    /// </summary>
    bool IsChanged { get; }

    /// <summary>
    /// This method can Load Process Map.
    /// 
    /// </summary>
    /// 
    void LoadProcessMap();

    #endregion

    #region Incoming Convinience Methods

    /// <summary>
    /// Method called to set some initiation parameters in control 
    /// </summary>
    void InitiateControls();

    /// <summary>
    /// The method checks the status of page (unpublished for example or Process Map Without Path Error if org chart)
    /// </summary>
    /// <returns>
    /// TRUE is something was wrong
    /// FALSE if nothing was wrong and map is valid
    /// </returns>
    bool CheckStatus();

    /// <summary>
    /// The host sets this text while a map is loading.
    /// </summary>
    string LoadingMessage { set; get; }
    
    /// <summary>
    /// Language of the page of loaded process map
    /// </summary>
    string Language { set; get; }

    /// <summary>
    /// FormsAuthenticateCookieName
    /// </summary>
    string FormsAuthenticateCookieName { set; get; }

    /// <summary>
    /// FormsAuthenticateCookieValue
    /// </summary>
    string FormsAuthenticateCookieValue { set; get; }

    /// <summary>
    /// FormsAuthenticateCookiePath
    /// </summary>
    string FormsAuthenticateCookiePath { set; get; }

    /// <summary>
    /// FormsAuthenticateCookieDomain
    /// </summary>
    string FormsAuthenticateCookieDomain { set; get; }

    #endregion
  }
}
