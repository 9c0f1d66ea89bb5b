/*
 * Holds the state a camera-layout view binds to. That state is the ordered camera view models, a
 * stretch and a debrief flag fixed at construction, and a timeline-expanded flag. The timeline
 * flag follows TimeLineLayoutChangedMessage through the event aggregator the instance subscribes
 * to. PrepareCameras fills the layout and sets each player's stretch before the view shows it. The
 * many subclasses add nothing but a distinct type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Caliburn.Micro;
using DramevanPlayer.Messages;

namespace DramevanPlayer.ViewModels
{
    /// <summary>
    /// A camera layout: the camera view models it shows (its view shows Cameras[i] in its slot i), each
    /// player stretched as the layout wants, and whether the debrief timeline below it is expanded.
    /// The view is found by name (XTemplateViewModel -> XTemplateView).
    /// </summary>
    public class BaseTemplateViewModel : Screen, IHandle<TimeLineLayoutChangedMessage>
    {
        private readonly IEventAggregator _events;
        private bool _timelineIsExpanded;

        public BaseTemplateViewModel(IEventAggregator events, bool debrief, Stretch stretch)
        {
            _events = events;
            IsDebrief = debrief;
            Stretch = stretch;
            Cameras = new BindableCollection<CameraViewModel>();
            // With a null aggregator there is no subscription, so TimelineIsExpanded then changes
            // only when it is set directly.
            _events?.Subscribe(this);
        }

        public bool IsDebrief { get; }
        public Stretch Stretch { get; }
        public BindableCollection<CameraViewModel> Cameras { get; }

        public bool TimelineIsExpanded
        {
            get { return _timelineIsExpanded; }
            // Every set raises the change notification, even when the value is unchanged.
            set { _timelineIsExpanded = value; NotifyOfPropertyChange(() => TimelineIsExpanded); }
        }

        /// <summary>Takes the cameras to lay out, giving each player the layout's default stretch.</summary>
        public void PrepareCameras(IEnumerable<CameraViewModel> cameras)
        {
            // Clearing first makes a second call replace the previous cameras instead of
            // appending. Input order is kept, so the first camera passed fills slot 0.
            Cameras.Clear();
            foreach (var camera in cameras.ToList())
            {
                // A camera with no player is still added; only its stretch is left unset.
                camera.Player?.SetDefaultVideoStretch(Stretch);
                Cameras.Add(camera);
            }
        }

        public void Handle(TimeLineLayoutChangedMessage message) { TimelineIsExpanded = message.IsExpanded; }
        /// <summary>
        /// Caliburn.Micro's asynchronous handler runs the same synchronous update and returns an
        /// already completed task.
        /// </summary>
        public System.Threading.Tasks.Task HandleAsync(TimeLineLayoutChangedMessage message, System.Threading.CancellationToken cancellationToken) { Handle(message); return System.Threading.Tasks.Task.CompletedTask; }
    }

    /// <summary>
    /// The debrief flag and stretch come from the caller, not from the class. Each layout below
    /// only forwards them to the base.
    /// </summary>
    public class SingleLiveTemplateViewModel : BaseTemplateViewModel { public SingleLiveTemplateViewModel(IEventAggregator e, bool d, Stretch s) : base(e, d, s) { } }
    public class SingleDebriefTemplateViewModel : BaseTemplateViewModel { public SingleDebriefTemplateViewModel(IEventAggregator e, bool d, Stretch s) : base(e, d, s) { } }
    public class SingleStackedTemplateViewModel : BaseTemplateViewModel { public SingleStackedTemplateViewModel(IEventAggregator e, bool d, Stretch s) : base(e, d, s) { } }
    public class SplitTemplateViewModel : BaseTemplateViewModel { public SplitTemplateViewModel(IEventAggregator e, bool d, Stretch s) : base(e, d, s) { } }
    public class SplitHorizontalTemplateViewModel : BaseTemplateViewModel { public SplitHorizontalTemplateViewModel(IEventAggregator e, bool d, Stretch s) : base(e, d, s) { } }
    public class SplitStackedPipTemplateViewModel : BaseTemplateViewModel { public SplitStackedPipTemplateViewModel(IEventAggregator e, bool d, Stretch s) : base(e, d, s) { } }
    public class TwoStackedTemplateViewModel : BaseTemplateViewModel { public TwoStackedTemplateViewModel(IEventAggregator e, bool d, Stretch s) : base(e, d, s) { } }
    /// <summary>
    /// This name lacks the Template part, so by the name rule its view is
    /// TwoStackedBottomSmallView.
    /// </summary>
    public class TwoStackedBottomSmallViewModel : BaseTemplateViewModel { public TwoStackedBottomSmallViewModel(IEventAggregator e, bool d, Stretch s) : base(e, d, s) { } }
    public class ThreeTemplateViewModel : BaseTemplateViewModel { public ThreeTemplateViewModel(IEventAggregator e, bool d, Stretch s) : base(e, d, s) { } }
    public class ThreeStackedTemplateViewModel : BaseTemplateViewModel { public ThreeStackedTemplateViewModel(IEventAggregator e, bool d, Stretch s) : base(e, d, s) { } }
    public class ThreeStackedPipTemplateViewModel : BaseTemplateViewModel { public ThreeStackedPipTemplateViewModel(IEventAggregator e, bool d, Stretch s) : base(e, d, s) { } }
    public class ThreeOneTopTemplateViewModel : BaseTemplateViewModel { public ThreeOneTopTemplateViewModel(IEventAggregator e, bool d, Stretch s) : base(e, d, s) { } }
    public class ThreeStackOneTopTemplateViewModel : BaseTemplateViewModel { public ThreeStackOneTopTemplateViewModel(IEventAggregator e, bool d, Stretch s) : base(e, d, s) { } }
    public class TripleTwoLeftTemplateViewModel : BaseTemplateViewModel { public TripleTwoLeftTemplateViewModel(IEventAggregator e, bool d, Stretch s) : base(e, d, s) { } }
    public class TripleTwoRightTemplateViewModel : BaseTemplateViewModel { public TripleTwoRightTemplateViewModel(IEventAggregator e, bool d, Stretch s) : base(e, d, s) { } }
    public class FourTemplateViewModel : BaseTemplateViewModel { public FourTemplateViewModel(IEventAggregator e, bool d, Stretch s) : base(e, d, s) { } }
    public class FourPipTemplateViewModel : BaseTemplateViewModel { public FourPipTemplateViewModel(IEventAggregator e, bool d, Stretch s) : base(e, d, s) { } }
    public class FourStackedTemplateViewModel : BaseTemplateViewModel { public FourStackedTemplateViewModel(IEventAggregator e, bool d, Stretch s) : base(e, d, s) { } }
    public class FourStackedPipTemplateViewModel : BaseTemplateViewModel { public FourStackedPipTemplateViewModel(IEventAggregator e, bool d, Stretch s) : base(e, d, s) { } }
    public class FourStackOneTopTemplateViewModel : BaseTemplateViewModel { public FourStackOneTopTemplateViewModel(IEventAggregator e, bool d, Stretch s) : base(e, d, s) { } }
    public class FourThreeRightTemplateViewModel : BaseTemplateViewModel { public FourThreeRightTemplateViewModel(IEventAggregator e, bool d, Stretch s) : base(e, d, s) { } }
}
