/*
 * Provides NHibernate persistence over a local SQLite file, which derived storages use to
 * implement the abstract CRUD members. The constructor works out the file path. The first use of
 * any helper then builds the session factory under a lock and updates the database schema to match
 * the mappings. Each protected helper opens its own session and, for writes, a transaction. It
 * commits on success, or rolls back and rethrows on error. Derived classes can call the
 * ThrowExceptionNonSupported helpers to reject model types they do not handle.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using System.Linq;
using FluentNHibernate.Conventions.Helpers;
using NHibernate;
using NHibernate.Linq;
using FluentNHibernate.Cfg;
using FluentNHibernate.Cfg.Db;
using TORMENEX.Common;
using TORMENEX.DAL.Abstract;
using TORMENEX.Model.DomainModels.Abstract;

namespace TORMENEX.DAL
{
    public abstract class BaseDataStorage : IDataStorage
    {
        /// <summary>
        /// The factory is built lazily on first access through sessionFactory and then reused by
        /// every helper on this instance; the locker keeps two threads from building it at the same
        /// time.
        /// </summary>
        private ISessionFactory globalSessionFactory;
        private readonly string databaseFile;
        private object globalSessionFactoryLocker = new object();

        public BaseDataStorage()
        {
            // The version info of the entry assembly supplies the company and product names for
            // the folder; the executing assembly is used when no entry assembly is available.
            var assembly = Assembly.GetEntryAssembly();
            if (assembly == null)
                assembly = Assembly.GetExecutingAssembly();
            var assemblyInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
            // The result has the form LocalApplicationData\CompanyName\ProductName, and the
            // database file data.dat lives inside it.
            var storageDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), assemblyInfo.CompanyName, assemblyInfo.ProductName);
            if (!Directory.Exists(storageDir))
                Directory.CreateDirectory(storageDir);
            databaseFile = Path.Combine(storageDir, "data.dat");
        }


        /// <summary>
        /// Errors while disposing the factory are logged rather than rethrown.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (sessionFactory != null)
                    sessionFactory.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        public abstract string Create<T>(T model) where T : BaseDomainModel;

        public abstract IEnumerable<T> Read<T>(string filter) where T : BaseDomainModel;

        public abstract void Update<T>(T model) where T : BaseDomainModel;

        public abstract void Update<T>(IEnumerable<T> models) where T : BaseDomainModel;

        public abstract void Delete<T>(string modelID) where T : BaseDomainModel;

        /// <summary>
        /// If building fails, the error is logged and wrapped, and globalSessionFactory stays null,
        /// so the next access tries to build it again.
        /// </summary>
        private ISessionFactory sessionFactory
        {
            get
            {
                lock (globalSessionFactoryLocker)
                {
                    if (globalSessionFactory == null)
                    {
                        Log.Debug("Initializing data storage...");
                        try
                        {
                            CreateSessionFactory();
                            Log.Debug("Initializing data storage - OK");
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex);
                            throw new Exception("Failed to initialize NHibernate", ex);
                        }
                    }
                    return globalSessionFactory;
                }
            }
        }

        /// <summary>
        /// An unknown id is not an error: nothing is deleted, and the transaction is disposed
        /// without a commit.
        /// </summary>
        protected void DeleteModel<T>(string modelID) where T : BaseDomainModel
        {
            using (var session = sessionFactory.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                try
                {
                    var model = session.Get<T>(modelID);
                    if (model != null)
                    {
                        session.Delete(model);
                        transaction.Commit();
                    }
                }
                catch
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        protected void BulkUpdateModels(IEnumerable<BaseDomainModel> models)
        {
            // An empty sequence returns before any session is opened. Otherwise every model is
            // saved or updated in one transaction, so one failure rolls back the whole batch.
            if (models.Count() == 0)
                return;
            using (var session = sessionFactory.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                try
                {
                    foreach (var model in models)
                    {
                        session.SaveOrUpdate(model);
                    }
                    transaction.Commit();
                }
                catch
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Save always inserts a new record, unlike SaveOrUpdateModel, which updates the record
        /// when the model is already persisted.
        /// </summary>
        protected void SaveModel(BaseDomainModel model)
        {
            using (var session = sessionFactory.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                try
                {
                    session.Save(model);
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        protected void SaveOrUpdateModel(BaseDomainModel model)
        {
            using (var session = sessionFactory.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                try
                {
                    session.SaveOrUpdate(model);
                    transaction.Commit();
                }
                catch
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Unlike the write helpers, this read opens no transaction.
        /// </summary>
        protected T ReadModel<T>(string modelID) where T : BaseDomainModel
        {
            T model = null;
            using (var session = sessionFactory.OpenSession())
            {
                // The modelID is used as the primary key, so this returns null when no record has
                // that id.
                model = session.Get<T>(modelID);
            }
            return model;
        }

        /// <summary>
        /// Use this method for simple queries which doesnt require any prepared language 
        /// specific queries.
        /// </summary>
        protected IEnumerable<T> ReadModels<T>(string filter, Func<string, IQueryable<T>, IEnumerable<T>> query) where T : BaseDomainModel
        {
            // The delegate receives the caller's filter together with a queryable bound to this
            // session, and it decides how the filter narrows the query.
            IEnumerable<T> models = null;
            using (var session = sessionFactory.OpenSession())
            {
                models = query(filter, session.Query<T>());
            }
            return models;
        }

        /// <summary>
        /// The default maps every class map in this DAL assembly. An override replaces it, so it
        /// must call the base method to keep those mappings.
        /// </summary>
        protected virtual FluentMappingsContainer AddFluentConfiguration(FluentMappingsContainer config)
        {
            return config.AddFromAssemblyOf<IDataStorage>();
        }

        /// <summary>
        /// These helpers let derived CRUD implementations refuse a type. Reading a type T, for
        /// example, throws a NotSupportedException with the message "Data storage does not support
        /// reading for type T".
        /// </summary>
        protected void ThrowExceptionNonSupportedReading<T>()
        {
            ThrowExceptionNonSupportedAction<T>("reading");
        }

        protected void ThrowExceptionNonSupportedCreating<T>()
        {
            ThrowExceptionNonSupportedAction<T>("creating");
        }

        protected void ThrowExceptionNonSupportedUpdating<T>()
        {
            ThrowExceptionNonSupportedAction<T>("updating");
        }

        protected void ThrowExceptionNonSupportedDeleting<T>()
        {
            ThrowExceptionNonSupportedAction<T>("deleting");
        }

        private void ThrowExceptionNonSupportedAction<T>(string actionName)
        {
            throw new NotSupportedException(string.Format("Data storage does not support {0} for type {1}", actionName, typeof(T)));
        }

        private void CreateSessionFactory()
        {
            // NHibernate's internal logging is pointed at NLog before configuration, so the
            // configuration messages go to NLog as well.
            LoggerProvider.SetLoggersFactory(new NLogFactory());
            // SchemaUpdate runs with scripting off and updating on, so tables and columns missing
            // from the SQLite file are added when the factory is built.
            globalSessionFactory = Fluently.Configure()
                .Database(SQLiteConfiguration
                .Standard.UsingFile(databaseFile).FormatSql())
                .Mappings(m => 
                    {
                        var config = m.FluentMappings;
                        config = AddFluentConfiguration(config);
                        // Lazy loading is disabled because each helper closes its session before
                        // returning, and entities must be fully loaded by then.
                        config.Conventions.Add(DefaultLazy.Never());
                    }
                )
                .ExposeConfiguration(cfg => new NHibernate.Tool.hbm2ddl.SchemaUpdate(cfg).Execute(false, true))
                .BuildSessionFactory();
        }
    }
}
