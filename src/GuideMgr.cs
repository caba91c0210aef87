/*
 * Reads a guide step's completion from the same Guide_ key GuideInfo writes.
 */
using UnityEngine;

public class GuideMgr : Singleton<GuideMgr>
{
    public bool IsComplete(GuideId id)
    {
        return LocalSave.GetBool("Guide_" + id);
    }

    public GuideInfo GetGuideInfo(GuideId id)
    {
        return new GuideInfo(id);
    }
}
