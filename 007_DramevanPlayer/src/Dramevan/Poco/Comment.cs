/*
 * Plain data record for a comment linked to a simulation and a client; GetID exposes the integer
 * Id boxed as an object.
 */
using System;
using System.ServiceModel;

namespace Dramevan.Poco
{
    public class Comment
    {
        public object GetID()
        {
            return Id;
        }

        public int Id { get; set; }

        public Guid SimulationId { get; set; }

        public Guid ClientId { get; set; }

        public string ClientName { get; set; }

        public string Text { get; set; }

        public string Status { get; set; }

        public int CommentSubmittedMilliseconds { get; set; }

        public DateTime Created { get; set; }
    }
}
