/*
 * Empty MonoBehaviour base that SoundAudio and Sound3DAudio derive from.
 */
using UnityEngine;



public class BaseSoundAudio:MonoBehaviour {


}
