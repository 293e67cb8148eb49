/*
 * Defines a disposable generic CRUD store for domain models: Create returns a string id, Read
 * takes a string filter, and Delete takes that id.
 */
using System;
using System.Collections.Generic;
using TORMENEX.Model.DomainModels.Abstract;

namespace TORMENEX.DAL.Abstract
{
    public interface IDataStorage : IDisposable
    {
        string Create<T>(T model) where T : BaseDomainModel;
        IEnumerable<T> Read<T>(string filter) where T : BaseDomainModel;
        void Update<T>(T model) where T : BaseDomainModel;
        void Update<T>(IEnumerable<T> models) where T : BaseDomainModel;
        void Delete<T>(string modelID) where T : BaseDomainModel;
    }
}
