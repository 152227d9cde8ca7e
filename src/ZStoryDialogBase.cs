using UnityEngine.UI;

/// <summary>
/// A story step's dialog: it shows who speaks and what, and moves the story on or skips it.
/// </summary>
public class ZStoryDialogBase : ZGameDialogBase
{
    public Text nameLabel;
    public Text contentLabel;

    protected ZTableStory.Entry _story;
    protected ZTableStoryContent.Entry _step;

    public virtual void Init(ZTableStory.Entry story, ZTableStoryContent.Entry step)
    {
        _story = story;
        _step = step;
        if (nameLabel != null)
        {
            ZLocalizeLabel.SetText(nameLabel, step.RoleName);
        }
        if (contentLabel != null)
        {
            ZLocalizeLabel.SetText(contentLabel, step.Content);
        }
    }

    public virtual void OnNext()
    {
        GetEventComp().Send(ZGameEventBase<GameEvents.StoryNextStep>.Create());
    }

    public virtual void OnSkip()
    {
        GetEventComp().Send(ZGameEventBase<GameEvents.StorySkip>.Create());
    }
}
