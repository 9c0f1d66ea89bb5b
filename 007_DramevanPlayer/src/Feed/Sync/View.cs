namespace DramevanPlayer.Feed.Sync
{
    using System;

    using Dramevan.Utility;

    using DramevanPlayer.ViewModels;

    /// <summary>
    /// Every video and audio recording that should be played, has a View instance associated with it.
    /// </summary>
    public class View
    {
        private string _name = "Unknown";

        public PlayerViewModel ViewModel { get; private set; }   //Secondary view model instance, mirrors the main(master) ViewModel.
                   
        public string Name
        {
            get
            {            
                return _name;
            }
            
            private set
            {
                // When the value has no "cameraid", the previous name stays, so a fresh View keeps
                // "Unknown".
                var index = value.IndexOf("cameraid");
                
                if(index != -1)
                {
                    // Keeps the text from "cameraid" to the end, dropping everything before it.
                    _name = value.Substring(index);                    
                }
            }
        }       
     
        /// <summary>
        /// Time TimeStamp of the current Frame
        /// </summary>
        public long FrameTimestamp 
        {
            get 
            { 
                // Unlike the members below, this does not check for a missing ViewModel.
                return this.ViewModel.StreamSource.NewFrameTimeStamp; 
            }
        }
                
        /// <summary>
        /// Retrieves the current position of this View.
        /// </summary>
        public TimeSpan Position
        {
            // With no ViewModel or Media this reports zero and ignores writes, so callers can poll
            // a player before its media is attached.
            get { return (this.ViewModel != null && this.ViewModel.Media != null) ? this.ViewModel.Media.Position : new TimeSpan(0); }
            set { if (this.ViewModel != null && this.ViewModel.Media != null) { this.ViewModel.Media.Position = value; } }
        }

        public void Pause()
        {
            if (this.ViewModel != null && this.ViewModel.Media != null) { this.ViewModel.Media.Pause(); }
        }

        public void Play()
        {
            if (this.ViewModel != null && this.ViewModel.Media != null) { this.ViewModel.Media.Play(); }
        }

        /// <summary>
        /// Initializes the secondary ViewModel instance.
        /// </summary>
        /// <param name="viewModel">ViewModel for this instance.</param>
        /// <param name="name">Name of the instance.</param>
        public View(PlayerViewModel viewModel, string name)
        {            
            // The ViewModel is set before Name, and Name only ever keeps a suffix of the given
            // value.
            this.ViewModel = viewModel;            
            this.Name = name;
        }
    }
}
