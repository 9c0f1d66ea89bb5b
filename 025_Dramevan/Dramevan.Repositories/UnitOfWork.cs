/*
 * Creates one repository per entity type over a single DramevanContext. Changes made through any
 * of them are tracked by that context, and Save writes them all in one SaveChanges call. Dispose
 * disposes the context, after which none of the repositories can be used.
 */
using System;
using Dramevan.Poco;
using Dramevan.Repositories.Interfaces;

namespace Dramevan.Repositories
{
    /// <summary>One DramevanContext shared by the repositories; Save writes their changes together.</summary>
    public class UnitOfWork : IUnitOfWork
    {
        private readonly DramevanContext _context;

        /// <summary>
        /// Builds its own context with DramevanContext's parameterless constructor; this unit of
        /// work owns it.
        /// </summary>
        public UnitOfWork() : this(new DramevanContext()) { }

        /// <summary>
        /// A context passed in is still disposed by Dispose, so ownership moves to this unit of
        /// work.
        /// </summary>
        public UnitOfWork(DramevanContext context)
        {
            _context = context;
            Simulation = new Repository<Simulation>(context);
            Device = new Repository<Device>(context);
            DeviceProperty = new Repository<DeviceProperty>(context);
            ServerConfig = new Repository<ServerConfig>(context);
            Comments = new Repository<Comment>(context);
            License = new Repository<License>(context);
            Recordings = new Repository<Recording>(context);
            Files = new Repository<File>(context);
            Participant = new Repository<Participant>(context);
            ParticipantRole = new Repository<ParticipantRole>(context);
            Instructor = new Repository<Instructor>(context);
        }

        public IRepository<Simulation> Simulation { get; }
        public IRepository<Device> Device { get; }
        public IRepository<DeviceProperty> DeviceProperty { get; }
        public IRepository<ServerConfig> ServerConfig { get; }
        public IRepository<Comment> Comments { get; }
        public IRepository<License> License { get; }
        public IRepository<Recording> Recordings { get; }
        public IRepository<File> Files { get; }
        public IRepository<Participant> Participant { get; }
        public IRepository<ParticipantRole> ParticipantRole { get; }
        public IRepository<Instructor> Instructor { get; }

        public void Save()
        {
            // Writes every pending insert, update and delete from all repositories together;
            // Entity Framework wraps them in one transaction.
            _context.SaveChanges();
        }

        public void Dispose()
        {
            _context.Dispose();
        }
    }
}
