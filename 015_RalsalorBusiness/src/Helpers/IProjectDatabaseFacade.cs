namespace Ralsalor.Business.Helpers {
    using System.Threading.Tasks;
    using Model.Connection;
    using Domain.Entities;

    /// <summary>
    /// Interface dedicated to performing specific actions connected with marking document database and some logic such as deciding about long running save
    /// </summary>
    public interface IProjectDatabaseFacade
    {
        /// <summary>
        /// Saves marker set in database
        /// </summary>
        /// <param name="markingDocument"></param>
        /// <returns></returns>
        Task<bool> SaveMarkerSetAsync(IMarkingDocument markingDocument);


        /// <summary>
        /// Saves marker set in database
        /// </summary>
        /// <param name="markingDocument"></param>
        /// <returns></returns>
        Task<bool> SaveMarkerSetAsync(IMarkingDocument markingDocument, IConnectionData connectionData);

        /// <summary>
        /// Saves data in database, like P3M ID or columns
        /// </summary>
        /// <param name="markingDocument"></param>
        /// <returns></returns>
        Task<bool> SaveDataAsync(IMarkingDocument markingDocument, IProject project);

        /// <summary>
        /// Deletes marker set in database
        /// </summary>
        /// <param name="markingDocument"></param>
        /// <returns></returns>
        Task DeleteMarkerSetAsync(IMarkingDocument markingDocument);

        /// <summary>
        /// Creates a new project in the store described by the connection data.
        /// </summary>
        Task CreateNewProject(IConnectionData connectionData, IProject project);


        /// <summary>
        /// Saves project
        /// </summary>
        /// <param name="project"></param>
        /// <returns></returns>
        Task<bool> SaveProjectAsync(IProject project);

        /// <summary>
        /// Gets the information whether the the save will take a noticable amount of time, and a background action should be taken instead of show the Backstage
        /// </summary>
        bool IsLongRunningSave(bool hasUnsavedChanges);

        /// <summary>
        /// Gets the information whether the save can be performed without user interaction - e.g. SaveAs dialog or backstage
        /// </summary>
        /// <returns></returns>
        bool IsQuietSave();

        /// <summary>
        /// Gets the value indicating whether user should be redirected to the Backstage's SaveAs option
        /// </summary>
        /// <returns></returns>
        bool IsBackstageSaveAsRequired();
    }
}
