/*
 * Monster spawn entry; ParseProps extends the base parsing to also turn the waypoint text into
 * vectors.
 */
using System.Globalization;
using UnityEngine;

public class SceneMonsterModel : SceneBaseModel
{
	[XMLPropertyAttribute("id")]
	public uint id;

    [XMLPropertyAttribute("uniqueId")]
    public uint uniqueId;

    [XMLPropertyAttribute("monsterType")]
    public MonsterType monsterType;

	[XMLPropertyAttribute("born_radius")]
	public float born_radius;

	[XMLPropertyAttribute("hatred_radius")]
	public float hatred_radius;

	[XMLPropertyAttribute("wayPoints")]
	public string wayPoints;

	[XMLPropertyAttribute("dir")]
	public float dir;

	public Vector3[] wayPts;

	public bool isCreateed;
	

	 
	public override void ParseProps()
	{
		// Base parsing runs first so position and kill ids are ready as well.
		base.ParseProps();

		if (!string.IsNullOrEmpty(wayPoints))
		{
			string[] ss = wayPoints.Split(',');
			// Read in groups of three; values past the last full triple are dropped, and empty
			// text leaves wayPts null.
			wayPts=new Vector3[ss.Length/3];
			for (int i = 0; i < wayPts.Length; i++)
			{
				wayPts[i] = new Vector3(float.Parse(ss[i*3], CultureInfo.InvariantCulture), float.Parse(ss[i*3+1], CultureInfo.InvariantCulture), float.Parse(ss[i*3+2], CultureInfo.InvariantCulture));
			}
		}
		
	}


}
