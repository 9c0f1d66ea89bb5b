using System;
using System.Linq;
using Zalrevel.ScenarioFileLib;

namespace ElteNoWPF.Ctg
{
    /// <summary>
    /// The CTG preset libraries: the local one, which can be changed, and the server and simulation
    /// ones, which are read only. LocalPatterns keeps the text it was given until a preset is added
    /// or removed, so an unchanged library compares equal to its file.
    /// </summary>
    public class CtgLibraries_VM
    {
        private string givenLocalPatterns, localPatterns, serverPatterns, simulationPatterns;

        public CtgLibrary Local { get; } = new CtgLibrary("Local");

        public CtgLibrary Server { get; } = new CtgLibrary("Server");

        public CtgLibrary Simulation { get; } = new CtgLibrary("Simulation");

        public CtgLibrary[] Libraries { get { return new[] { Local, Server, Simulation }; } }

        public int ClientHeight { get; set; }

        public int ClientWidth { get; set; }

        public int ClientLeft { get; set; }

        public int ClientTop { get; set; }

        public event EventHandler RequestClose;

        public bool IsCancelled { get; private set; }

        public string LocalPatterns
        {
            get { return localPatterns; }
            set
            {
                Local.Load(value);
                givenLocalPatterns = localPatterns = value;
            }
        }

        public string ServerPatterns
        {
            get { return serverPatterns; }
            set
            {
                Server.Load(value);
                serverPatterns = value;
            }
        }

        public virtual string SimulationPatterns
        {
            get { return simulationPatterns; }
            set
            {
                Simulation.Load(value);
                simulationPatterns = value;
            }
        }

        /// <summary>Copies a preset into the local library, unless it has one of that name.</summary>
        public void AddToLocal(CtgPatternType preset)
        {
            if (preset == null || Local.Has(preset.Name))
                return;
            Local.Presets.Add((CtgPatternType)preset.Clone());
            localPatterns = Local.ToXml();
        }

        /// <summary>Removes a preset of the local library; those of the others stay.</summary>
        public void RemoveFromLocal(CtgPatternType preset)
        {
            if (Local.Presets.Remove(preset))
                localPatterns = Local.ToXml();
        }

        /// <summary>OK or Cancel; Cancel gives the local library back as it was given.</summary>
        public void Close(bool cancelled)
        {
            IsCancelled = cancelled;
            if (cancelled)
                LocalPatterns = givenLocalPatterns;
            RequestClose?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>The preset libraries on their own, as the editor opens them with -MD.</summary>
    public class CtgManagePresets_VM : CtgLibraries_VM
    {
        /// <summary>The caller's sizeHint (its width times ten) and its last flag have no use here.</summary>
        public CtgManagePresets_VM(string localPatterns, string serverPatterns, string simulationPatterns, int left, int top, int width, int height, int sizeHint, bool isSimdesigner, bool flag)
        {
            LocalPatterns = localPatterns;
            ServerPatterns = serverPatterns;
            SimulationPatterns = simulationPatterns;
            ClientLeft = left;
            ClientTop = top;
            ClientWidth = width;
            ClientHeight = height;
        }
    }

    /// <summary>
    /// The CTG setup of a simulation: the libraries, the patterns chosen from them (at first those
    /// the simulation has), and the baselines to start from.
    /// </summary>
    public class CtgSetup_VM : CtgLibraries_VM
    {
        public CtgSetup_VM(string title, bool isSimdesigner)
        {
            Title = title;
        }

        public string Title { get; }

        public string LocalPatternFolder { get; set; }

        public CtgSetup SelectedSetup { get; } = new CtgSetup();

        public CtgLive Live { get; } = new CtgLive();

        public override string SimulationPatterns
        {
            get { return base.SimulationPatterns; }
            set
            {
                base.SimulationPatterns = value;
                SelectedSetup.Patterns.Clear();
                foreach (var pattern in Simulation.Presets)
                    SelectedSetup.Patterns.Add(pattern);
            }
        }

        /// <summary>Adds a preset to the setup, unless it has one of that name.</summary>
        public void AddToSetup(CtgPatternType preset)
        {
            if (preset != null && !SelectedSetup.Patterns.Any(p => p.Name == preset.Name))
                SelectedSetup.Patterns.Add(preset);
        }
    }
}
