using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A story step's dialog: it shows who speaks and what, and moves the story on or skips it. The
/// step's dialog closes as the story moves on or ends, and when the story asks its current dialog
/// to close.
/// </summary>
public class ZStoryDialogBase : ZGameDialogBase
{
    public Text nameLabel;
    public Text contentLabel;
    public Text[] optionLabels;
    public GameObject skipButton;

    protected ZTableStory.Entry _story;
    protected ZTableStoryContent.Entry _step;

    protected virtual void Awake()
    {
        GetEventComp().Listen<GameEvents.StoryCloseCurrentDialog>(evt => CloseDialog());
        GetEventComp().Listen<GameEvents.StoryEnd>(evt => CloseDialog());
    }

    public virtual void Init(ZTableStory.Entry story, ZTableStoryContent.Entry step)
    {
        _story = story;
        _step = step;
        // The skip shows only while the story can be skipped (SkipType 0 can't).
        if (skipButton != null)
        {
            skipButton.SetActive(story.SkipType != 0);
        }
        if (nameLabel != null)
        {
            ZLocalizeLabel.SetText(nameLabel, step.RoleName);
        }
        if (contentLabel != null)
        {
            ZLocalizeLabel.SetText(contentLabel, step.Content);
        }
        // Each option's button shows while the step has that option, and chooses it.
        for (int i = 0; i < optionLabels.Length; i++)
        {
            string option = step.GetOptionByIndex(i);
            optionLabels[i].gameObject.SetActive(!GameUtils.IsConfigStringNull(option));
            if (!GameUtils.IsConfigStringNull(option))
            {
                ZLocalizeLabel.SetText(optionLabels[i], option);
                int optionId = i + 1;
                optionLabels[i].GetComponent<Button>().onClick.AddListener(() => OnOption(optionId));
            }
        }
    }

    public virtual void OnNext()
    {
        CloseDialog();
        GetEventComp().Send(ZGameEventBase<GameEvents.StoryNextStep>.Create());
    }

    /// <summary>
    /// Chooses the step's option (1 to 3), which ends the story and leads where the option says.
    /// </summary>
    public virtual void OnOption(int optionId)
    {
        CloseDialog();
        GetEventComp().Send(GameEvents.StoryNextStory.Create(optionId));
    }

    /// <summary>
    /// A story that can't be skipped stays as it is, with its step's dialog.
    /// </summary>
    public virtual void OnSkip()
    {
        if (_story.SkipType == 0)
        {
            return;
        }
        CloseDialog();
        GetEventComp().Send(ZGameEventBase<GameEvents.StorySkip>.Create());
    }
}
