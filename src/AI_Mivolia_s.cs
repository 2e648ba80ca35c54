/*
 * Makes one cell link to the first free enemy in risk order once its seed exceeds 30, then
 * shortens its linked attack links whose targets have low seed. The candidate lists are built
 * first, and the target pick runs before the cut loop.
 */
using UnityEngine;

public class AI_Mivolia_s : IAIBase
{
    public AI_Mivolia_s() { }

    public void GoAI( CellBase thisCell, CellAI ai )
    {
        var allTarInToAtk	= ai.FilterAttack( ai.GetAllTargetTo( thisCell ) );
        var allTentacler	= ai.GetAllTentaclers( thisCell );
        var ownerSupply		= ai.FilterSupply( allTentacler );
        var ownerAtk = ai.FilterOnlyAttack( allTentacler );
        var ownerSupplyCells	= ai.TentaclersToTargetCells( ownerSupply );
        ai.SortRisk( ownerSupplyCells, false );
        var inToAtk	= ai.FilterOnlyAttack( allTarInToAtk );
        var inToAtkCell	= ai.TentaclersToCells( inToAtk );
        // Five seed are held in reserve: seed 25 with seedDis 2 gives a budget of 40.
        inToAtkCell		= ai.FilterReachable( thisCell, inToAtkCell, ( ai.GetSeed( thisCell ) - 5 ) * ai.GetSeedDistance( thisCell ) );
        var inToAtkNotFatty	= ai.FilterExceptTribe( inToAtkCell, CellBase.Tribe.FATTY );
        ai.SortDistance( thisCell, inToAtkNotFatty );
        var freeEnemy	= ai.Difference( ai.GetAllEnemyCells( thisCell ), ai.GetAllTargets( thisCell ) );
        freeEnemy				= ai.FilterReachable( thisCell, freeEnemy, ( ai.GetSeed( thisCell ) - 5 ) * ai.GetSeedDistance( thisCell ) );
        freeEnemy				= ai.Difference( freeEnemy, inToAtkCell );
        ai.SortRisk( freeEnemy, true );
        var allNeu	= ai.Difference(ai.GetAllNeuCells(),ai.GetAllTargets(thisCell));
        allNeu			= ai.FilterReachable(thisCell,allNeu,( ai.GetSeed( thisCell ) - 5 ) * ai.GetSeedDistance( thisCell ));
        ai.SortDistance( thisCell, allNeu );
        var allAllyCell	= ai.Difference(ai.GetAllAlly(thisCell),ai.GetAllTargets(thisCell));
        allAllyCell		= ai.FilterReachable(thisCell,allAllyCell, ( ai.GetSeed( thisCell ) - 10 ) * ai.GetSeedDistance( thisCell ) );
        ai.SortDistance( thisCell, allAllyCell );

        // freeEnemy was sorted with SortRisk(true), so freeEnemy[0] is the cell the attack goes to.
        if ( ai.GetSeed( thisCell ) > 30 && freeEnemy.Count > 0)
        {
            // This link is set whether or not the cell still has a free link; no availability
            // query is made here.
            ai.SetTarget( thisCell, freeEnemy[0] );
        }

        // The cut loop runs at any seed, with no band check.
        if ( ownerAtk.Count > 0 )
        {
            foreach ( var t in ownerAtk )
            {
                // Cuts a linked link when the target's seed is below link length / seedDis + 5.
                if ( ai.GetTentaclerState( t ) == Tentacler.State.LINKED && ai.GetSeed( ai.GetTargetCell( t ) ) < ai.GetTentaclerDistance( t ) / ai.GetSeedDistance( thisCell ) + 5.0f )
                {
                    // This passes the link length minus (target seed + 2) times this cell's
                    // seedDis. For example, with length 30, seedDis 3 and target seed 4: 4 < 30 /
                    // 3 + 5 = 15, so the value is 30 - 6 * 3 = 12.
                    ai.CutDistance( t, ai.GetTentaclerDistance( t ) - ( ai.GetSeed( ai.GetTargetCell( t ) ) + 2 ) * ai.GetSeedDistance( thisCell ) );
				}
            }
        }
    }
}
