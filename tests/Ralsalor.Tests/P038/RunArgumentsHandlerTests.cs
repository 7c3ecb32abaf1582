using System;
using System.Collections.Generic;
using System.IO;
using Prism.Events;
using Ralsalor.Business.Events;
using Ralsalor.Business.Model.Connection;
using Ralsalor.CompositePresentation;
using Ralsalor.CompositePresentation.Services;
using Ralsalor.Core.Events;
using Ralsalor.Core.Wrappers;
using Xunit;

namespace Ralsalor.Tests.P038
{
    public class RunArgumentsHandlerTests
    {
        [Fact]
        public void TheStartArgumentOpensItsProjectFileOrAssignsTheCompany()
        {
            var eventAggregator = new EventAggregator();
            var opened = new List<IConnectionData>();
            var assignments = 0;
            eventAggregator.GetEvent<ProjectOpenedEvent>().Subscribe(opened.Add);
            eventAggregator.GetEvent<AssignCompanyEvent>().Subscribe(() => assignments++);
            var handler = new RunArgumentsHandler(new IRunHandler[]
            {
                new ProjectFileRunHandler(eventAggregator, new FileWrapper()),
                new CompanyAssignRunHandler(eventAggregator)
            }, new Log4NetLogger());
            // GetTempFileName creates an empty file, so this argument names a file that exists.
            var projectFile = Path.GetTempFileName();

            try
            {
                handler.Handle(projectFile);
                handler.Handle("ralsalor://" + Guid.NewGuid() + "/");
                handler.Handle("ralsalor://company");
                handler.Handle(projectFile + ".missing");
            }
            finally
            {
                // Deleted before the asserts, which only look at the events recorded while the
                // file still existed.
                File.Delete(projectFile);
            }

            // Single also fails if the missing file or the GUID link had opened a project as well.
            Assert.Equal(projectFile, Assert.Single(opened).FilePath);
            Assert.Equal(1, assignments);
        }
    }
}
