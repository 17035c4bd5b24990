namespace LegacyImporter
{
	public partial class App
	{
	}
}
