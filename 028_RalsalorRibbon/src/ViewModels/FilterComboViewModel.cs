namespace Ralsalor.Ribbon.ViewModels
{
    /// <summary>
    /// One choice of a filter list (device, media family, media type, product group): the id the
    /// filter compares, the name shown and its image.
    /// </summary>
    public class FilterComboViewModel
    {
        public FilterComboViewModel(int id, string name, string imagePath)
        {
            Id = id;
            Name = name;
            ImagePath = imagePath;
        }

        public int Id { get; }

        public string Name { get; }

        public string ImagePath { get; }
    }
}
