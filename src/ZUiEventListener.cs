/// <summary>
/// Carries what the UI item events report.
/// </summary>
public class ZUiEventListener
{
    public class C2SItemClicked
    {
    }

    public class C2SItemValueChanged
    {
    }
}
