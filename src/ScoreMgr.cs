/*
 * Holds the current and best score. Setting Score broadcasts the change and its delta. Setting
 * BestScore saves it through LocalSave and broadcasts a task update, and Init loads the saved
 * best.
 */
using Framework;

public class ScoreMgr : Singleton<ScoreMgr>
{
    private int m_score;
    private int m_bestScore;

    public int Score
    {
        get
        {
            return m_score;
        }
        set
        {
            // Delta is worked out before the overwrite: going from 120 to 150 sends 30 and 150.
            int add = value - m_score;

            m_score = value;
            Send.SendMsg(SendType.ScoreChange, add, value);
        }
    }

    public int BestScore
    {
        get
        {
            return m_bestScore;
        }
        set
        {
            m_bestScore = value;
            LocalSave.SetInt(TaskType.BestScore, value);
            Send.SendMsg(SendType.TaskValueChange, TaskType.BestScore);
        }
    }

    public void Init()
    {
        m_bestScore = LocalSave.GetInt(TaskType.BestScore);
    }

    public void Clear()
    {
        
    }
}
