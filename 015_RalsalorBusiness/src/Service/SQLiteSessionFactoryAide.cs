/*
 * Supplies helpers for SQLite setup: it takes a database folder path from app-domain data when
 * constructed and puts it into configured connection strings, and it also reports the local
 * application data folder and whether a file is read-only.
 */
using System;
using System.Configuration;
using System.IO;

using Norbeza.Database.Core;

namespace Ralsalor.Business.Service
{
    public class SQLiteSessionFactoryAide : ISQLiteSessionFactoryAide
    {
        private readonly string _localApplicationDataDbPath;
        public SQLiteSessionFactoryAide(_AppDomain appDomain)
        {
            if (appDomain.GetData(AppDomainDataConstants.localApplicationDataDbPath) is string path)
            {
                _localApplicationDataDbPath = path;
            }
        }
        public string GetConnectionString(string key)
        {
           // If the app domain held no string path, the field stays null, and Replace then removes
           // the placeholder instead of filling it.
           return ConfigurationManager.ConnectionStrings[key].ConnectionString.Replace("{localApplicationDataDbPath}", _localApplicationDataDbPath);
        }

        public string GetSpecialFolderName()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        }

        public bool IsFileReadOnly(string fileName)
        {
            var file = new FileInfo(fileName);
            return file.Exists && file.IsReadOnly;
        }
    }
}
