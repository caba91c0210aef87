/*
 * Marks a guide step done in saved data under Guide_ plus its name and announces it.
 */
using UnityEngine;

public class GuideInfo
{
    public GuideId id;

    public GuideInfo(GuideId guideId)
    {
        id = guideId;
    }

    public void CompleteGuide()
    {
        LocalSave.SetBool("Guide_" + id, true);
        Send.SendMsg(SendType.CompleteGuide, id);
    }
}
