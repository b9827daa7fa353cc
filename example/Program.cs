// Does AutoCAD's part for the plug-ins named on the command line, on the stand-ins in stubs/:
// loads them, shows the ribbon, clicks every button on the Acrobat tab, opens a second drawing and
// types RIBBON there, hides the ribbon and quits. The ribbon is WPF, so this runs on Windows with
// .NET Framework 4.8.
using System;
using System.Collections.Generic;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.Ribbon;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Windows;

namespace Example
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            // NETLOAD: the constructor makes each plug-in the ribbon's command handler, so the last
            // one loaded handles the clicks.
            List<IExtensionApplication> plugins = new List<IExtensionApplication>();
            foreach (string path in args)
            {
                foreach (Type type in Assembly.LoadFrom(path).GetExportedTypes())
                {
                    if (typeof(IExtensionApplication).IsAssignableFrom(type))
                    {
                        IExtensionApplication plugin = (IExtensionApplication)Activator.CreateInstance(type);
                        plugin.Initialize();
                        plugins.Add(plugin);
                    }
                }
            }

            RibbonControl ribbon = RibbonServices.CreateRibbonPaletteSet().RibbonControl;
            ribbon.IsVisible = true;
            Application.SetSystemVariable("WSCURRENT", "Drafting & Annotation");
            Print(ribbon, "Ribbon after the workspace switch:");

            Console.WriteLine("Clicks on the Acrobat tab:");
            foreach (RibbonPanel panel in ribbon.FindTab("Acrobat").Panels)
            {
                foreach (RibbonItem item in panel.Source.Items)
                {
                    Walk(item, "", true);
                }
            }

            // A drawing opened after load; the ribbon is closed there and RIBBON reopens it without
            // the Acrobat tab, which each plug-in then builds again.
            Application.DocumentManager.Add("acad.dwt");
            ribbon.Tabs.Clear();
            Application.DocumentManager.MdiActiveDocument.SendStringToExecute("RIBBON ", true, false, false);
            Print(ribbon, "Ribbon after RIBBON in a second drawing:");

            ribbon.IsVisible = false;
            Application.SetSystemVariable("WSCURRENT", "Drafting & Annotation");

            Application.Quit();
            Print(ribbon, "Ribbon after quit:");
            foreach (IExtensionApplication plugin in plugins)
            {
                plugin.Terminate();
            }
        }

        private static void Print(RibbonControl ribbon, string heading)
        {
            Console.WriteLine(heading);
            foreach (RibbonTab tab in ribbon.Tabs)
            {
                Console.WriteLine("  " + tab.Title);
                foreach (RibbonPanel panel in tab.Panels)
                {
                    Console.WriteLine("    " + panel.Source.Title);
                    foreach (RibbonItem item in panel.Source.Items)
                    {
                        Walk(item, "      ", false);
                    }
                }
            }
        }

        /// <summary>
        /// Prints the item's text, or clicks it if it is a button, then does the same for the items
        /// inside a row panel or a split button.
        /// </summary>
        private static void Walk(RibbonItem item, string indent, bool click)
        {
            if (click && item is RibbonButton)
            {
                Console.WriteLine("Click " + item.Text);
                ComponentManager.CommandHandler.Execute(item);
            }
            else if (!click && !(item is RibbonRowPanel))
            {
                Console.WriteLine(indent + item.Text);
            }
            IEnumerable<RibbonItem> inner = item is RibbonRowPanel row ? row.Items
                : item is RibbonSplitButton split ? (IEnumerable<RibbonItem>)split.Items : new RibbonItem[0];
            foreach (RibbonItem child in inner)
            {
                Walk(child, item is RibbonRowPanel ? indent : indent + "  ", click);
            }
        }
    }
}
