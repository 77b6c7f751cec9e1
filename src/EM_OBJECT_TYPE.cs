/*
 * Keys of m_vmap_trace_toc.poses, the server's k_vmap.KVMAP_TRACE_* numbers: EOT_ALLY is the
 * position of the player's ally.
 */
public enum EM_OBJECT_TYPE
{
    EOT_ALLY = Game.k_vmap.KVMAP_TRACE_ALLIANCE,
}
