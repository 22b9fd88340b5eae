/*
 * Calls Instantiate before passing the level index and XP share to the meter, so the instance
 * exists first.
 */
using Pelsara.Framework.SubPrefab;

namespace Pelsara.MTF.UI.Evolution
{
    public class ExperienceMeterGUISubPrefab : SubPrefab<ExperienceMeterGUI>
    {
        public void SetManualLevelAndXP(int levelIndex, float xpProgress)
        {
            Instantiate();
            Instance.SetManualLevelAndXP(levelIndex, xpProgress);
        }
    }
}
