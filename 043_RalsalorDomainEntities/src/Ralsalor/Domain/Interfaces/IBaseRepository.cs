/*
 * Generic repository contract for reference types: list all, save, delete, and fetch by an integer
 * id.
 */
using System.Collections.Generic;

namespace Ralsalor.Domain.Interfaces
{
    public interface IBaseRepository<T> where T : class
    {
        IList<T> GetAll();
        void Save(T item);
        void Delete(T item);
        T GetById(int id);
    }
}
