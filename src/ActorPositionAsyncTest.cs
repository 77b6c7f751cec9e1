/*
 * Each frame finds a Role around the main role through UnitManager.FindUnit with FilterFindUnit
 * applied, and OnGUI shows a button for it while it is not deactivated, which requests a position
 * sync by its id and type.
 */
using UnityEngine;

public class ActorPositionAsyncTest : MonoBehaviour
{
    protected Role mNearestRole;

    void Start()
    {
    }

    void Update()
    {
        Role role = Singleton<GameScene>.Instance.mainRole;
        if (role != null)
        {
            // The as-cast leaves mNearestRole null when no Role comes back, which hides the button
            // in OnGUI.
            mNearestRole = UnitManager.ms_kSig.FindUnit(role, role.position, role.forward, SkillRangeType.CIRCLE, 4, float.MaxValue, 0, 0, 0, FilterFindUnit) as Role;
        }
    }

    void OnGUI()
    {
        if (mNearestRole != null && !mNearestRole.IsDeActiveState())
        {
            if (GUILayout.Button("强制同步【" + (mNearestRole.modelData as Game.p_vmap_role).name + "】"))
            {
                BaseController<SceneController>.Instance.RequestActorPositionAsync(mNearestRole.id, mNearestRole.type);
            }

        }
    }

    protected bool FilterFindUnit(BaseUnit unit)
    {       
        // FilterFindUnit returns false only for units whose type is 2.
        if (unit.type != 2u)
            return true;

        return false;
    }
}
