/*
 * A scene sound that pauses while the game is paused and goes on when it continues, unless it is
 * told to ignore that.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Legion;

public class SoundOperator : MonoBehaviour
{
	public enum OperatorType
	{
		Pause,
		Continue
	}

	public AudioSource audioSource;
	public bool ignoreOperator;
	private bool paused;

	private void Awake()
	{
		Singleton<DoodleLegion>.Instance.EventRegister<OperatorType>(OnOperator);
	}

	private void OnDestroy()
	{
		Singleton<DoodleLegion>.Instance.EventUnregister<OperatorType>(OnOperator);
	}

	private void OnOperator(OperatorType operatorType)
	{
		if (ignoreOperator)
		{
			return;
		}
		if (operatorType == OperatorType.Pause && audioSource.isPlaying)
		{
			audioSource.Pause();
			paused = true;
		}
		else if (operatorType == OperatorType.Continue && paused)
		{
			audioSource.Play();
			paused = false;
		}
	}
}
