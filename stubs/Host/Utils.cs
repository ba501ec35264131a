// Stand-in for the suite's CalroVex.Utils library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.Utils
{
    public interface IAppDoc
    {
    }

    public interface IDockCntrl
    {
    }

    public interface IToolWindowProvider
    {
    }

    public class MenuItemWrapper
    {
    }

    public enum AppViewType
    {
    }

    public enum DocumentType
    {
    }

    public interface IDocViewApp
    {
    }

    public interface IToolWindowHost
    {
    }

    public class MainApp
    {
    }

    public static class MainAppNotify
    {
    }

    public static class NotificationCodes
    {
    }

    public class TAMessageBox
    {
    }
}
