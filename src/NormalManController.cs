/*
 * A man controller that adds nothing to AbsManController and uses its behaviour as it is.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Legion;
using jalriNor.Sniper.Core;
using jalriNor.Sniper.Messages;
using jalriNor.Unity;

public class NormalManController : AbsManController
{
	
}
