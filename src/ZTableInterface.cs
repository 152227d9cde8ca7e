/// <summary>
/// A table that ZTableManager loads by its file key.
/// </summary>
public interface ZTableInterface
{
	string GetInstanceFile();

	void LoadTable(string content);
}
