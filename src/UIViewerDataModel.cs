/*
 * Adds display fields to p_vmap_human; the inherited read, write and Reset leave them untouched.
 */
using Game;

public class UIViewerDataModel : p_vmap_human
{
	public string resource;

	public string evoResource;

	public uint carrer;

	public int evoLv = 1;

	public float evoScale = 1.8f;
}
