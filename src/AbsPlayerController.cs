/*
 * Empty abstract player controller that derives from AbsFSMController, with PlayerState as its
 * type argument.
 */
using jalriNor.Cs;
using static jalriNor.Excel.SpawnInfo;
using jalriNor.Sniper.Core;
using jalriNor.Sniper.Messages;

public abstract class AbsPlayerController : AbsFSMController<PlayerState>
{
}
