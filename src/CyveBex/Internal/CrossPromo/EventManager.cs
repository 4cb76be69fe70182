/*
 * An instance-level hub whose owner raises init-complete, click, shown and error notifications by
 * calling the matching method, which passes its argument to every subscriber of that event. Each
 * raise method does nothing when no handler is attached, so calls before subscription are silently
 * dropped.
 */
using System;
using CyveBexSdk.Internal.CrossPromo.Models;

namespace CyveBexSdk.Internal.CrossPromo
{
  internal class EventManager
  {
    public EventManager()
    {}

    public delegate void        InitEventHandler(string format);
    public event InitEventHandler initComplete;

    public delegate void       EventHandler(AssetModel asset);
    public event EventHandler  click;
    public event EventHandler  shown;

    public delegate void        ErrorHandler(Exception exception);
    public event ErrorHandler   error;

    // Events
    public void InitComplete(string format)
    {
      if (initComplete != null)
        initComplete(format);
    }

    public void ClickEvent(AssetModel asset)
    {
      if (click != null)
        click(asset);
    }

    public void ShownEvent(AssetModel asset)
    {
      if (shown != null)
        shown(asset);
    }

    public void ErrorEvent(Exception exception)
    {
      if (error != null)
        error(exception);
    }
  }
}
