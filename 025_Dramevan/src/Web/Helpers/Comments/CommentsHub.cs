/*
 * Runs the SignalR hub that shares comments made during a recording simulation between connected
 * browser clients. Each connection is sorted into one of two groups: administrators and
 * instructors go to the master group, and everyone else goes to the slave group. A new comment is
 * stamped with its offset into the recording and sent to the master group, and also back to a
 * non-master sender. It is then stored in the shared simulation manager. When a master client
 * connects or reconnects, the hub replays the stored comments from that manager.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web;
using Microsoft.AspNet.SignalR.Hubs;
using Microsoft.AspNet.SignalR;
using Unity;
using Dramevan.Poco;


namespace Dramevan.Web.Helpers.Comments
{
    /// <summary>
    /// SignalR clients reach this hub by the name given here, whatever the class is called.
    /// </summary>
    [HubName("CommentsHub")]
    public class CommentsHub : Hub
    {
        /// <summary>
        /// SetupGroup fills these groups: admins and instructors join Master and other users join
        /// Slave; Send only broadcasts to Master.
        /// </summary>
        private static readonly string MasterGroupName = "Master";
        private static readonly string SlaveGroupName = "Slave";

        #region Construction

        private ISimulationManager _simulationManager;

        public CommentsHub(ISimulationManager simulationManager)
        {
            _simulationManager = simulationManager;
        }

        /// <summary>
        /// Factory for a dependency-injection registration: it resolves the simulation manager from
        /// the Unity container and returns the hub as an object.
        /// </summary>
        public static object CreateCommentsHub(Unity.IUnityContainer p)
        {
            var simulationManager = p.Resolve<ISimulationManager>();
            var commentsHub = new CommentsHub(simulationManager);
            return commentsHub;
        }

        #endregion

        #region Events
        public override System.Threading.Tasks.Task OnConnected()
        {
            // Passes the client a flag for whether the user is an admin or instructor, so it can
            // lay out its UI; unlike IsSuperUser, this does not also check IsAuthenticated.
            this.Clients.Caller.setupUI(HttpContext.Current.User.IsInRole("Administrator") ||
                HttpContext.Current.User.IsInRole("Instructor"));
            this.Clients.Caller.setRecordingStatus(_simulationManager.IsRecording);
            // On a fresh connection, a master client is brought up to date with the comments
            // already submitted in the current recording.
            LoadSubmittedComments();
            return base.OnConnected();
        }
        
        public override System.Threading.Tasks.Task OnReconnected()
        {
            LoadSubmittedComments();
            return base.OnReconnected();
        }
        
        #endregion

        /// <summary>
        /// Receives and adds the comment to the desired page and notifies other
        /// connected people that a new comment has been added.
        /// Only takes effect while the simulation is recording; the comment is then
        /// added to the SimulationManager.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="message"></param>
        /// <param name="status"></param>
        public void Send(string name, string message, string status)
        {
            // Outside a recording, the call does nothing: no broadcast, no storage.
            if (_simulationManager.IsRecording)
            {
                string id = this.Context.ConnectionId;

                Comment comment = new Comment();
                // The SignalR connection id must be a string Guid can parse, or this constructor
                // throws and the comment is dropped.
                comment.ClientId = new Guid(id);
                comment.ClientName = name;
                comment.Created = DateTime.UtcNow;
                comment.SimulationId = _simulationManager.SessionInfo.SimulationGuid;
                comment.Status = status;
                comment.Text = message;

                DateTime? recordingStartedTime = _simulationManager.SessionInfo.RecordingStartedServerTime;
                if (recordingStartedTime.HasValue == true)
                {
                    // The offset is the wall-clock time since recording began, minus the paused
                    // time; e.g. started 10:00:00.000, sent 10:00:05.400, 1200 ms paused gives
                    // 5400 − 1200 = 4200. With no start time it is not set here.
                    comment.CommentSubmittedMilliseconds = (int)Math.Round(DateTime.UtcNow.Subtract(recordingStartedTime.Value).TotalMilliseconds, 0);
                    //remove the pause time  milliseconds that could have accumulated during recording
                    comment.CommentSubmittedMilliseconds = comment.CommentSubmittedMilliseconds - _simulationManager.SessionInfo.GetTotalPauseTimeMilliseconds();
                }

            

                // A master sender already belongs to the Master group, so one group broadcast
                // reaches it. Slave senders are not in any broadcast group, so they get their own
                // copy directly and never see other slaves' comments.
                if(IsSuperUser)
                    Clients.Group(MasterGroupName).addNewMessageToPage(
                        comment.CommentSubmittedMilliseconds.ToString(), name, message, status, id);
                else
                {
                    Clients.Group(MasterGroupName).addNewMessageToPage(
                         comment.CommentSubmittedMilliseconds.ToString(), name, message, status, id); // Update master first
                    Clients.Caller.addNewMessageToPage(
                        comment.CommentSubmittedMilliseconds.ToString(),  name, message, status, id);
                }


                // Stored after broadcasting so LoadSubmittedComments can replay it to masters who
                // join or reconnect later.
                _simulationManager.AddCommentToSimulation(comment);
            }
           
        }

        /// <summary>
        /// Clients must call this after connecting; until they do, Master broadcasts in Send don't
        /// reach them.
        /// </summary>
        public Task SetupGroup()
        {
            if (IsSuperUser)
                return Groups.Add(Context.ConnectionId, MasterGroupName);
            else
                return Groups.Add(Context.ConnectionId, SlaveGroupName);
        }

        private void LoadSubmittedComments()
        {
            if (IsSuperUser && _simulationManager.IsRecording)
            {
                List<Comment> comments = _simulationManager.GetSimulationComments();
                // Clears the client's list before replay, so a reconnect does not duplicate
                // comments it already shows.
                this.Clients.Caller.clearComments();
                foreach (Comment comment in comments)
                {
                    this.Clients.Caller.addNewMessageToPage(
                        comment.CommentSubmittedMilliseconds.ToString(),
                        comment.ClientName,
                        comment.Text,
                        comment.Status,
                        comment.ClientId);
                } 
            }
        }

        private bool IsSuperUser
        {
            get
            {
                // True only for an authenticated user in the Administrator or Instructor role; it
                // decides group membership, Send routing and comment replay.
                return (HttpContext.Current.User.Identity.IsAuthenticated == true && 
                    (HttpContext.Current.User.IsInRole("Administrator") ||
                     HttpContext.Current.User.IsInRole("Instructor")));
            }
        }
    }
    
}
