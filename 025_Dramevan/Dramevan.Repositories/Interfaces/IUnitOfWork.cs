/*
 * Declares the data-access contract: a generic repository for querying, adding, changing and
 * removing one entity type, and a unit of work bundling one repository per archived entity with
 * Save. Callers reach entities only through these repository properties. The unit of work is
 * IDisposable, so callers dispose it when done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Dramevan.Poco;

namespace Dramevan.Repositories.Interfaces
{
    public interface IRepository<T> where T : class
    {
        IQueryable<T> Get(Expression<Func<T, bool>> filter = null, Func<IQueryable<T>, IOrderedQueryable<T>> orderBy = null, params string[] include);
        IQueryable<T> Get(Expression<Func<T, bool>> filter = null, Func<IQueryable<T>, IOrderedQueryable<T>> orderBy = null, string nameIncludeProperties = "");
        /// <summary>
        /// Takes a Func rather than an Expression, so the filter runs as a compiled delegate, not
        /// as a translated query.
        /// </summary>
        IEnumerable<T> Find(Func<T, bool> filter, params string[] include);
        List<T> GetAll(params string[] include);
        List<T> GetAllNoTracking(params string[] include);
        T SingleOrDefault(Expression<Func<T, bool>> filter);
        void Insert(T entity);
        void Update(T entity);
        void Delete(T entity);
        /// <summary>
        /// Removes by key value instead of by entity instance.
        /// </summary>
        void Delete(object id);
    }

    public interface IUnitOfWork : IDisposable
    {
        IRepository<Simulation> Simulation { get; }
        IRepository<Device> Device { get; }
        IRepository<DeviceProperty> DeviceProperty { get; }
        IRepository<ServerConfig> ServerConfig { get; }
        IRepository<Comment> Comments { get; }
        IRepository<License> License { get; }
        IRepository<Recording> Recordings { get; }
        /// <summary>
        /// File here means Dramevan.Poco.File, since this file does not import System.IO.
        /// </summary>
        IRepository<File> Files { get; }
        IRepository<Participant> Participant { get; }
        IRepository<ParticipantRole> ParticipantRole { get; }
        IRepository<Instructor> Instructor { get; }
        void Save();
    }
}
