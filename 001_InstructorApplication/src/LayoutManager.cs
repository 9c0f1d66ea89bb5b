using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using NetClientLib;
using NetDataLib;
using Xceed.Wpf.AvalonDock.Layout.Serialization;

namespace InstructorApplication
{
    /// <summary>
    /// Saves and loads the layout of the panes in the main window's docking manager: the last
    /// layout of each session mode and manikin, the user's named layouts, the factory layouts and
    /// the scenario's (see LayoutFiles).
    /// </summary>
    internal class LayoutManager
    {
        private readonly ILayoutManagerParent parent;
        private bool scenarioLayoutShown;

        public LayoutManager(ILayoutManagerParent parent)
        {
            this.parent = parent;
            ZalrevelUtil.Messenger.Subscribe<LayoutItem>(item => SetPanesLayout(item.Name));
        }

        public static bool IsValidFileName(string name)
        {
            return LayoutFiles.IsValidFileName(name);
        }

        public static string GetPath(bool factory)
        {
            return LayoutFiles.GetPath(factory);
        }

        private static Xceed.Wpf.AvalonDock.DockingManager DockingManager
        {
            get { return ((MainWindow)Application.Current.MainWindow).DockingManager; }
        }

        private void Save(string path)
        {
            new XmlLayoutSerializer(DockingManager).Serialize(path);
        }

        /// <summary>Loads the layout file onto the panes of the session; false (logged) when it cannot.</summary>
        private bool Load(string path)
        {
            if (path == null || !File.Exists(path))
                return false;
            try
            {
                List<PaneBase> panes = parent.Panes.ToList();
                var serializer = new XmlLayoutSerializer(DockingManager);
                serializer.LayoutSerializationCallback += (s, e) => e.Content = panes.FirstOrDefault(p => p.ContentId == e.Model.ContentId);
                serializer.Deserialize(path);
                return true;
            }
            catch (Exception e)
            {
                ClientWarningManager.get().reportException(e, "Loading layout " + path);
                return false;
            }
        }

        public void SaveLastLayout()
        {
            try
            {
                Save(LayoutFiles.LastLayout(parent.GetLayoutCategories()));
            }
            catch (Exception e)
            {
                ClientWarningManager.get().reportException(e, "Saving the last layout");
            }
        }

        /// <summary>The last layout of the session mode and manikin, else the factory one.</summary>
        public bool LoadLastLayout()
        {
            scenarioLayoutShown = false;
            return Load(LayoutFiles.LastLayout(parent.GetLayoutCategories())) || LoadFactoryLayout();
        }

        public bool LoadFactoryLayout()
        {
            return Load(LayoutFiles.FactoryLayout(parent.GetLayoutCategories()));
        }

        public void SaveUserLayout(string name)
        {
            Save(LayoutFiles.UserLayout(name));
            parent.UpdateUserLayouts();
        }

        public IEnumerable<LayoutItem> ListUserLayouts()
        {
            return LayoutFiles.ListUserLayouts();
        }

        public bool LoadBrowseLayout(string path)
        {
            return Load(path);
        }

        /// <summary>Shows the scenario's layout, keeping the one shown before as the last layout.</summary>
        public bool LoadScenarioLayout()
        {
            string path = LayoutFiles.ScenarioLayout();
            if (!File.Exists(path))
                return false;
            if (!scenarioLayoutShown)
                SaveLastLayout();
            scenarioLayoutShown = Load(path);
            return scenarioLayoutShown;
        }

        /// <summary>Back from the scenario's layout to the last one.</summary>
        public bool BackToLastLayout()
        {
            scenarioLayoutShown = false;
            return Load(LayoutFiles.LastLayout(parent.GetLayoutCategories()));
        }

        /// <summary>Takes the scenario's layout from the unpacked session (CurrentSession/layout.xml), when it has one.</summary>
        public void CheckForScenarioLayout()
        {
            string path = LayoutFiles.ScenarioLayout();
            try
            {
                NetClientManager.sGet().downloadFileAndWait(Path.Combine("CurrentSession", "layout.xml"), path);
            }
            catch (Exception e)
            {
                File.Delete(path);
                ClientWarningManager.get().reportTrace("The scenario has no layout: " + e.Message);
            }
        }

        /// <summary>The simulator's change of the panes: "ContentId=visible" pairs, with ';' between.</summary>
        public void SetPaneProperties(string properties)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                foreach (string pair in (properties ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] parts = pair.Split('=');
                    PaneBase pane = parent.Panes.FirstOrDefault(p => p.ContentId == parts[0]);
                    bool visible;
                    if (pane != null && parts.Length == 2 && bool.TryParse(parts[1], out visible))
                        pane.IsVisible = visible;
                }
            }));
        }

        /// <summary>The simulator's change of the layout: a user layout by name, else the factory one.</summary>
        public void SetPanesLayout(string name)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (!(LayoutFiles.IsValidFileName(name) && Load(LayoutFiles.UserLayout(name))))
                    LoadFactoryLayout();
            }));
        }
    }
}
