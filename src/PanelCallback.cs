/// <summary>
/// Called by UIManager once a panel it was asked to show is shown.
/// </summary>
public delegate void PanelCallback(BasePanel panel);
