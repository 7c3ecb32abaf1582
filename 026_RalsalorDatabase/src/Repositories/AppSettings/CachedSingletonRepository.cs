/*
 * Keeps an in-memory id-to-entity cache in front of BaseRepository. GetAll fills the cache
 * completely and GetById fills it one entry at a time. Save or Delete drop it, so the next read
 * goes back to the database. All cache access happens under Locker.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Database.Core;
using Ralsalor.Domain.Interfaces;

namespace Ralsalor.Database.Repositories.AppSettings
{
    public abstract class CachedSingletonRepository<T> : BaseRepository<T>
        where T : class
    {
        protected readonly object Locker;
        private IDictionary<int, T> _cache;
        /// <summary>
        /// True only after GetAll has loaded every row. GetById then treats a cache miss as a
        /// missing entity instead of querying.
        /// </summary>
        private bool _allReady;

        protected abstract int GetIdFor(T item);

        protected CachedSingletonRepository(ISessionManager sessionManager) : base(sessionManager)
        {
            Locker = new object();
            _cache = new Dictionary<int, T>();
            _allReady = false;
        }
        
        protected virtual void ClearCache()
        {
            lock (Locker)
            {
                _cache = new Dictionary<int, T>();
                _allReady = false;
            }
        }

        public override IList<T> GetAll()
        {
            lock (Locker)
            {
                if (_allReady)
                {
                    return _cache.Values.ToList();
                }

                var items = base.GetAll();
                // Duplicate ids from GetIdFor make ToDictionary throw, which leaves the previous
                // cache and flag in place.
                _cache = items.ToDictionary(GetIdFor);
                _allReady = true;

                return items;
            }
        }

        public override T GetById(int id)
        {
            lock (Locker)
            {
                T cached;
                if (_cache.TryGetValue(id, out cached))
                {
                    return cached;
                }

                if (_allReady)
                {
                    return default(T);
                }

                var item = base.GetById(id);
                // Whatever base.GetById returns, including null, is stored, so a later call with
                // this id returns it without a query.
                _cache.Add(id, item);
                return item;
            }
        }

        public override void Save(T item)
        {
            base.Save(item);
            ClearCache();
        }

        public override void Delete(T item)
        {
            base.Delete(item);
            ClearCache();
        }
    }
}
