using System;
using System.Windows.Media;
using ElteNoPublic.Tools;
using System.Linq.Expressions;
using System.Collections.Generic;
using static Zalrevel.ManikinCapabilitiesLib.Enumerations;

namespace InstructorApplication
{
    /// <summary>
    /// Base for docked panes: holds the translated title, selection, activity, lock, visibility and
    /// attention flags, and raises change notifications for each.
    /// </summary>
    class PaneBase : PropertyChangedBase
    {
        private string title; //Must be set when ContentId is changed - see the setter
        private string contentId;
        private bool isSelected;
        private bool isActive;
        private bool _isGUILocked = false;
        private bool isVisible;
        private bool needAttention;
        private bool needAttentionDontClear;

        /// <summary>
        /// Generates all translatable texts for the pane.
        /// When the ContentId is changed, the title property is changed automatically.
        /// 
        /// Requirements for the title is that it is not null or throw
        /// </summary>
        public string ContentId
        {
            get
            {
                return contentId;
            }
            set
            {
                // The title lookup runs only when ContentId actually changes, so assigning the
                // same id again does not re-read the resources or notify.
                if (contentId != value)
                {
                    contentId = value;
                    var resourceName = "PaneName_" + contentId;
                    // Title is looked up under "PaneName_" + id, e.g. ContentId "EventsView" reads
                    // resource "PaneName_EventsView".
                    title = InstructorApplication.Properties.Resources.ResourceManager.GetString(resourceName);
                    // contentId is already assigned when this throws, so a missing translation
                    // leaves the new id with the old title and no notification.
                    if (title == null)
                        throw new ApplicationException("Unable to find translation for " + resourceName);

                    // Title has no setter, so its change is raised here together with ContentId.
                    NotifyPropertyChanged(() => ContentId);
                    NotifyPropertyChanged(() => Title);
                }
            }
        }


        // --------------------- RESTRICTIONS FOR MANIKINS -----------------------------------------------
        //If a manikin is not supported, then the pane will not shown unless set to visible in designer mode
        //The pane can also be set room in designer mode - remember to save various GUI settings for catastrofic issues.
        //NOTE: The InstructorMainWindow is using Supported at the moment. New way should be IsManikinSupported
        public SessionModeEnum Supported { get; set; }
        //New way of checking restrictions.
        //MUST be called by the derived classes constructor BEFORE calling base in it's constructor
        private Dictionary<ManikinNameEnum, bool> restrictions = new Dictionary<ManikinNameEnum, bool>();
        /// <summary>
        /// Answer for manikins with no entry in restrictions; true unless
        /// AllowNotRestrictedManikins(false) is called.
        /// </summary>
        private bool allowNotRestrictedManikins = true;
        public PaneBase()
        {
        }

        /// <summary>
        /// Fra og med nu kalder alle kald af RestrictManikin() og AllowNotRestrictedManikins() kun pane indholdet
        /// og ikke InstructorApplication.cs
        /// Dvs. vi undgaar alle de tvivlosomme kald til setting af panes til visible = false, hvilket kan give problemer
        /// </summary>
        /// <param name="allow"></param>
        public void AllowNotRestrictedManikins(bool allow)
        {
            allowNotRestrictedManikins = allow;
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each manikin type can be restricted only
        /// once.
        /// </summary>
        public void RestrictManikin(ManikinNameEnum manikinType, bool allow)
        {
            restrictions.Add(manikinType, allow);
        }

        /// <summary>
        /// Returns whether a manikin is supported
        /// By default, all manikins are not supported. Manikins must be set with RestrictManikin
        /// Default returns true for not restricted manikins
        /// </summary>
        /// <param name="manikinType"></param>
        /// <returns></returns>
        public bool IsManikinSupported(ManikinNameEnum manikinType)
        {
            bool allow;
            // An explicit entry wins over the default, so a manikin can be allowed even when
            // unrestricted manikins are refused, and the other way round.
            if (restrictions.TryGetValue(manikinType, out allow))
                return allow;
            return allowNotRestrictedManikins;
        }
        // -------------------------------------------

        public string Title
        {
            get { return title; }//Translated from ContentId - do not change title (except readonly internally)
        }

        public ImageSource ContentSource { get; protected set; }

        public ImageSource IconSource { get; protected set; }

        /// <summary>
        /// Specifies whether this pane is selected
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                if (isSelected != value)
                {
                    // Selecting a pane clears its attention flag unless the last attention request
                    // asked to keep it while selected.
                    if (value && NeedAttention && !needAttentionDontClear)  //If we enter the pane then we must have seen it...
                        NeedAttention = false;

                    isSelected = value;
                    NotifyPropertyChanged(() => IsSelected);
                }
            }
        }

        /// <summary>
        /// Specifies whether this pane is active. Note that a pane can neither be selected AND active.
        /// This is having focus, but not wanting tabbed
        /// </summary>
        public bool IsActive
        {
            get
            {
                return isActive;
            }
            set
            {
                if (isActive != value)
                {
                    // Same clearing rule as IsSelected, so activating a pane counts as having seen
                    // it.
                    if (value && NeedAttention && !needAttentionDontClear)  //If we enter the pane then we must have seen it...
                        NeedAttention = false;

                    isActive = value;
                    NotifyPropertyChanged(() => IsActive);
                }
            }
        }

        /// <summary>
        /// Virtual so panes that must stay usable while the main window is locked can override it.
        /// </summary>
        public virtual void UpdateGUILock()
        {
            //This is done so that the EventsView can override this method
            IsGUILocked = Global.MainWindowLib.IsGUILocked;
        }

        //Determines the lock GUI flag based on dashboard
        public bool IsGUILocked
        {
            get { return _isGUILocked; }
            set
            {
                // Unlike the other flags, this notifies on every assignment even when the value is
                // unchanged.
                _isGUILocked = value;
                NotifyPropertyChanged(() => IsGUILocked);
            }
        }

        /// <summary>
        /// Specifies whether this pane is visible
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return isVisible;
            }
            set
            {
                if (isVisible != value)
                {
                    isVisible = value;
                    NotifyPropertyChanged(() => IsVisible);
                }
            }
        }

        /// <summary>
        /// Specifies whether this pane needs attention
        /// </summary>
        public bool NeedAttention
        {
            get
            {
                return needAttention;
            }
            set
            {
                if (needAttention != value)
                {
                    needAttention = value;
                    NotifyPropertyChanged(() => NeedAttention);
                }
            }
        }

        public void NeedAttentionEventHandler(object sender, ElteNoWPF.NeedAttentionArgs e)
        {
            if (e.ClearAttention)
                NeedAttention = false;
            else
            {
                // No attention is raised on a pane already selected unless the request forces it.
                if (!IsSelected || e.SetPropertyEvenIfSelected)
                    NeedAttention = true;   //Don't bell if we are in the pane since we can see it anyway - and for the events view it is another rule
            }
            // Stored after every request, including clearing ones, so only the latest request
            // decides whether selecting the pane clears attention.
            needAttentionDontClear = e.SetPropertyEvenIfSelected; //This is to avoid that when we say show, then the call will return and attention will be cleared again (when entering pane)
        }
    }
}
