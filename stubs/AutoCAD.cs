// Stand-in for AutoCAD's .NET API, the host program that loads the two plug-ins. It is not
// AutoCAD: it holds only the members that the plug-ins call, and the few that the example
// calls to do AutoCAD's part (open a drawing, show the ribbon, switch workspace, run a command, quit).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Autodesk.AutoCAD.Runtime
{
    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }
}

// The first plug-in imports these namespaces without using a type from them.
namespace Autodesk.AutoCAD.GraphicsInterface { internal class Imported { } }
namespace Autodesk.AutoCAD.PlottingServices { internal class Imported { } }
namespace Autodesk.AutoCAD.Geometry { internal class Imported { } }
namespace Autodesk.AutoCAD.DatabaseServices { internal class Imported { } }
namespace Autodesk.AutoCAD.EditorInput { internal class Imported { } }

namespace Autodesk.AutoCAD.Windows
{
    public class Window
    {
        /// <summary>
        /// Nothing sets this handle, so it is always IntPtr.Zero in this stub; AutoCAD returns the
        /// handle of its main window here.
        /// </summary>
        public IntPtr Handle { get; }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        public static event EventHandler BeginQuit;
        public static event SystemVariableChangedEventHandler SystemVariableChanged;
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();
        public static Autodesk.AutoCAD.Windows.Window MainWindow { get; } = new Autodesk.AutoCAD.Windows.Window();

        /// <summary>
        /// Ignores value and stores nothing. It only raises SystemVariableChanged with the name,
        /// whereas AutoCAD sets the system variable and raises the event after it changes.
        /// </summary>
        public static void SetSystemVariable(string name, object value)
        {
            SystemVariableChanged?.Invoke(null, new SystemVariableChangedEventArgs(name));
        }

        /// <summary>
        /// Only raises BeginQuit and returns, so the caller keeps running afterwards; AutoCAD shuts
        /// itself down.
        /// </summary>
        public static void Quit()
        {
            BeginQuit?.Invoke(null, EventArgs.Empty);
        }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
    /// <summary>
    /// The same host as Core.Application: a handler added here is raised by the same call.
    /// </summary>
    public static class Application
    {
        public static event EventHandler BeginQuit
        {
            add { Core.Application.BeginQuit += value; }
            remove { Core.Application.BeginQuit -= value; }
        }

        public static event SystemVariableChangedEventHandler SystemVariableChanged
        {
            add { Core.Application.SystemVariableChanged += value; }
            remove { Core.Application.SystemVariableChanged -= value; }
        }

        public static DocumentCollection DocumentManager => Core.Application.DocumentManager;
        public static Autodesk.AutoCAD.Windows.Window MainWindow => Core.Application.MainWindow;
    }

    public class DocumentCollection : IEnumerable<Document>
    {
        private readonly List<Document> documents = new List<Document> { new Document() };

        public event DocumentCollectionEventHandler DocumentCreated;

        /// <summary>One drawing is open from the start; the last one opened is active.</summary>
        public Document MdiActiveDocument => documents[documents.Count - 1];

        /// <summary>Opens a new drawing and makes it the active one.</summary>
        public Document Add(string templateFileName)
        {
            // templateFileName is ignored and every new drawing is empty; AutoCAD creates the new
            // drawing from that template.
            documents.Add(new Document());
            DocumentCreated?.Invoke(this, new DocumentCollectionEventArgs(MdiActiveDocument));
            return MdiActiveDocument;
        }

        public IEnumerator<Document> GetEnumerator() => documents.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public delegate void DocumentCollectionEventHandler(object sender, DocumentCollectionEventArgs e);

    public class DocumentCollectionEventArgs : EventArgs
    {
        public DocumentCollectionEventArgs(Document document) { Document = document; }
        public Document Document { get; }
    }

    public class Document
    {
        public event CommandEventHandler CommandEnded;

        /// <summary>
        /// Shows the string on the command line, then ends the command that its first word names.
        /// </summary>
        public void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand)
        {
            // Runs nothing and ignores the three flags. It always echoes the string and at once
            // raises CommandEnded with the text before the first space as the command name, so
            // "RIBBON " gives "RIBBON". AutoCAD instead queues the string for its command line and
            // runs it later.
            Console.WriteLine("Command: " + command);
            CommandEnded?.Invoke(this, new CommandEventArgs(command.Split(' ')[0]));
        }
    }

    public delegate void SystemVariableChangedEventHandler(object sender, SystemVariableChangedEventArgs e);

    public class SystemVariableChangedEventArgs : EventArgs
    {
        public SystemVariableChangedEventArgs(string name) { Name = name; }
        public string Name { get; }
    }

    public delegate void CommandEventHandler(object sender, CommandEventArgs e);

    public class CommandEventArgs : EventArgs
    {
        public CommandEventArgs(string globalCommandName) { GlobalCommandName = globalCommandName; }
        public string GlobalCommandName { get; }
    }
}

namespace Autodesk.AutoCAD.Ribbon
{
    public static class RibbonServices
    {
        /// <summary>Null until the host shows the ribbon.</summary>
        public static RibbonPaletteSet RibbonPaletteSet { get; private set; }

        public static RibbonPaletteSet CreateRibbonPaletteSet()
        {
            return RibbonPaletteSet = new RibbonPaletteSet();
        }
    }

    public class RibbonPaletteSet
    {
        public Autodesk.Windows.RibbonControl RibbonControl { get; } = new Autodesk.Windows.RibbonControl();
    }
}

namespace Autodesk.Windows
{
    public static class ComponentManager
    {
        /// <summary>The host calls its Execute with a clicked item that has no handler of its own.</summary>
        public static ICommand CommandHandler { get; set; }
    }

    public class RibbonControl
    {
        public bool IsVisible { get; set; }
        public Collection<RibbonTab> Tabs { get; } = new Collection<RibbonTab>();

        public RibbonTab FindTab(string id)
        {
            return Tabs.FirstOrDefault(tab => tab.Id == id);
        }
    }

    public class RibbonTab
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public bool IsContextualTab { get; set; }
        public string KeyTip { get; set; }
        public Collection<RibbonPanel> Panels { get; } = new Collection<RibbonPanel>();

        public RibbonPanel FindPanel(string id)
        {
            return Panels.FirstOrDefault(panel => panel.Source.Id == id);
        }
    }

    public class RibbonPanel
    {
        public RibbonPanelSource Source { get; set; }

        /// <summary>Searches the source's items and the items inside its row panels and split buttons.</summary>
        public RibbonItem FindItem(string id)
        {
            return Find(Source.Items, id);
        }

        private static RibbonItem Find(IEnumerable<RibbonItem> items, string id)
        {
            foreach (RibbonItem item in items)
            {
                RibbonItem found = item.Id == id ? item
                    : item is RibbonRowPanel row ? Find(row.Items, id)
                    : item is RibbonSplitButton split ? Find(split.Items, id)
                    : null;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class RibbonPanelSource
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public Collection<RibbonItem> Items { get; } = new Collection<RibbonItem>();
    }

    public class RibbonItem
    {
        public string Id { get; set; }
        public string Text { get; set; }
        public bool ShowText { get; set; }
        public bool ShowImage { get; set; }
        public ImageSource Image { get; set; }
        public ImageSource LargeImage { get; set; }
        public RibbonItemSize Size { get; set; }
        public double Height { get; set; }
        public double Width { get; set; }
        public object ToolTip { get; set; }
        public string KeyTip { get; set; }
    }

    public class RibbonRowPanel : RibbonItem
    {
        public Collection<RibbonItem> Items { get; } = new Collection<RibbonItem>();
    }

    public class RibbonButton : RibbonItem
    {
        public Orientation Orientation { get; set; }
    }

    public class RibbonSplitButton : RibbonButton
    {
        public Collection<RibbonItem> Items { get; } = new Collection<RibbonItem>();
        public RibbonSplitButtonListStyle ListStyle { get; set; }
        public bool IsSplit { get; set; }
        public bool IsSynchronizedWithCurrentItem { get; set; }
    }

    public enum RibbonItemSize { Standard, Large }

    public enum RibbonSplitButtonListStyle { Icon, List }
}
