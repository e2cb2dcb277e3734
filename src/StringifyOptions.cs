namespace Welnevio
{
	/// <summary>
	/// Indentation state shared while a JSON tree is written.
	/// </summary>
	public class StringifyOptions
	{
		string indentUnit = "  ";
		int _level = 0;

		public string indent { get; private set; } = "";

		public void increaseIndent()
		{
			_level++;
			UpdateIndent();
		}

		public void decreaseIndent()
		{
			_level--;
			UpdateIndent();
		}

		void UpdateIndent()
		{
			var s = "";

			for( int i = 0; i < _level; i++ )
			{
				s += indentUnit;
			}

			indent = s;
		}
	}
}
