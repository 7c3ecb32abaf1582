/*
 * Holds a string key and a value of any type, both fixed at construction, plus a comment callers
 * can change later.
 */
namespace Ralsalor.Printing.ViewModel
{
	public class ComboModel<T>
	{
		private readonly string _key;
		private readonly T _value;
		/// <summary>
		/// Stays null until set, since the constructor leaves it unassigned.
		/// </summary>
		private string _comment;

		public ComboModel(string key, T value)
		{
			_key = key;
			_value = value;
		}

		public string Key => _key;

		public T Value => _value;

		public string Comment
		{
			get => _comment;
			set => _comment = value;
		}
	}
}
