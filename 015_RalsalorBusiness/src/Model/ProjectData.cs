/*
 * Holds a list of projects and a read-only flag. The parameterless constructor starts with an
 * empty list and false. The other constructor stores the given list without copying it.
 */
using Ralsalor.Domain.Entities;
using System.Collections.Generic;

namespace Ralsalor.Business.Model
{
    public class ProjectData
    {
        private bool _isReadOnly;
        private IList<IProject> _project;

        public ProjectData()
        {
            Projects = new List<IProject>();
        }
        public ProjectData(IList<IProject> projects, bool isReadOnly)
        {
            Projects = projects;
            IsReadOnly = isReadOnly;
        }
        public bool IsReadOnly { get => _isReadOnly; set => _isReadOnly = value; }
        public IList<IProject> Projects { get => _project; set => _project = value; }
    }
}
