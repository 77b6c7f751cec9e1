/*
 * Protocol part named by the m_List_p alias in f_honor_medal and f_honor_medal_group. Neither
 * row reads or writes a list of it, so it carries no fields.
 */
namespace Game
{
    public class p_key
    {
    }
}
