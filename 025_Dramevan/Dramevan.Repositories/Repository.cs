/*
 * Gives query and change methods over one DbSet of a shared DbContext. Nothing here saves: changes
 * reach the database only when the caller calls SaveChanges on the context, as UnitOfWork.Save
 * does. Every query passes through Including, which adds the eager-load paths first. Get returns a
 * query that has not yet run, while Find, GetAll and GetAllNoTracking run theirs at once. Insert,
 * Update and Delete only change entity state in the context.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Dramevan.Repositories.Interfaces;

namespace Dramevan.Repositories
{
    /// <summary>The generic repository over one entity set of the context.</summary>
    public class Repository<T> : IRepository<T> where T : class
    {
        private readonly DbContext _context;
        private readonly DbSet<T> _set;

        public Repository(DbContext context)
        {
            _context = context;
            _set = context.Set<T>();
        }

        private IQueryable<T> Including(IQueryable<T> query, IEnumerable<string> include)
        {
            // A null include array adds nothing. Each path may be nested, such as
            // Recordings.Device.
            foreach (var path in include ?? Enumerable.Empty<string>())
                query = query.Include(path);
            return query;
        }

        public IQueryable<T> Get(Expression<Func<T, bool>> filter = null, Func<IQueryable<T>, IOrderedQueryable<T>> orderBy = null, params string[] include)
        {
            IQueryable<T> query = Including(_set, include);
            if (filter != null)
                query = query.Where(filter);
            // Nothing runs yet: the database is queried only when the caller enumerates the
            // result.
            return orderBy != null ? orderBy(query) : query;
        }

        /// <summary>As Get, with the include paths in one comma-separated string.</summary>
        public IQueryable<T> Get(Expression<Func<T, bool>> filter = null, Func<IQueryable<T>, IOrderedQueryable<T>> orderBy = null, string nameIncludeProperties = "")
        {
            // "Recordings, Files" becomes ["Recordings", "Files"]; empty entries are dropped, so
            // "" or null adds no include.
            return Get(filter, orderBy, (nameIncludeProperties ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).ToArray());
        }

        /// <summary>Filters in memory, so the filter may call any method.</summary>
        public IEnumerable<T> Find(Func<T, bool> filter, params string[] include)
        {
            // Loads every row of the set, with its includes, before filtering; each call reads the
            // whole table.
            return Including(_set, include).AsEnumerable().Where(filter).ToList();
        }

        public List<T> GetAll(params string[] include)
        {
            return Including(_set, include).ToList();
        }

        public List<T> GetAllNoTracking(params string[] include)
        {
            // Returned entities are not tracked, so changes to them are saved only after passing
            // them to Update.
            return Including(_set.AsNoTracking(), include).ToList();
        }

        public T SingleOrDefault(Expression<Func<T, bool>> filter)
        {
            // Throws if more than one row matches; returns null if none does.
            return _set.SingleOrDefault(filter);
        }

        public void Insert(T entity)
        {
            _set.Add(entity);
        }

        public void Update(T entity)
        {
            // An entity loaded elsewhere or built by hand must be attached before its state can be
            // set. Modified then writes all its columns on save.
            if (_context.Entry(entity).State == EntityState.Detached)
                _set.Attach(entity);
            _context.Entry(entity).State = EntityState.Modified;
        }

        public void Delete(T entity)
        {
            // Remove works only on an entity the context tracks, so a detached one is attached
            // first.
            if (_context.Entry(entity).State == EntityState.Detached)
                _set.Attach(entity);
            _set.Remove(entity);
        }

        public void Delete(object id)
        {
            // DbSet.Find checks entities already tracked before querying. A missing id is ignored
            // without error.
            var entity = _set.Find(id);
            if (entity != null)
                Delete(entity);
        }
    }
}
