/*
 * Privacy dialog that adds no behavior beyond what ZGameDialogBase provides.
 */
using UnityEngine;

public class ZMainPrivacyDialog : ZGameDialogBase
{
}
