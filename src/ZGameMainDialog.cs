/*
 * Dialog type derived from ZGameDialogBase that adds nothing beyond a constructor.
 */
using UnityEngine;

public class ZGameMainDialog : ZGameDialogBase
{
    public ZGameMainDialog() : base()
    {
    }
}
