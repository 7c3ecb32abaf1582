using System;

namespace Ralsalor.Ribbon.ViewModels.NewDocument
{
    /// <summary>
    /// Excel'den belge oluşturma işleminin grubandırma adımı için
    /// <see cref="Ralsalor.Ribbon.Views.NewDocument.MediaColumnSelectorView"/> view'ı için DataGrid'lerde item olarak kullanılacak veri sınıfıdır.
    /// </summary>
    public readonly struct NamedValueWithId : IEquatable<NamedValueWithId>
    {
        private readonly int id;
        private readonly string name;

        public NamedValueWithId(int id, string name)
        {
            this.id = id;
            this.name = name;
        }

        public int Id => id;

        public string Name => name;


        /// <summary>
        /// Equality needs both Id and Name to match, so two items with the same Id but different
        /// names count as different. GetHashCode combines the same two fields so it agrees with
        /// Equals.
        /// </summary>
        public bool Equals(NamedValueWithId other)
        {
            return Id == other.Id && Name == other.Name;
        }

        public override bool Equals(object obj)
        {
            return obj is NamedValueWithId other && Equals(other);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Id, Name);
        }
    }
}
