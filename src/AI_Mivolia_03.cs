/*
 * Chooses at most one new link target for one cell per call, from reachable attackers, needy
 * allies, neutral cells and free enemies, in that order, and returns every link when seed drops
 * below one. All candidate lists are built first. Control then splits on whether incoming attack
 * links outnumber incoming supply links, and after that on seed band.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Same shape as AI_Mivolia_02 with no supply returns, no cuts and no availableCount != 1 reserve.
/// Seed 2..5 does nothing in either branch.
/// </summary>
public class AI_Mivolia_03 : IAIBase
{
    public AI_Mivolia_03() { }

    public void GoAI( CellBase thisCell, CellAI ai )
    {
        // GetAllTargetTo is queried twice, once for each filter, to count incoming links by kind.
        var allTarInToAtk	= ai.FilterAttack( ai.GetAllTargetTo( thisCell ) );
        var allTarInToSupply	= ai.FilterSupply( ai.GetAllTargetTo( thisCell ) );
        var allTentacler	= ai.GetAllTentaclers( thisCell );
        var ownerSupply		= ai.FilterSupply( allTentacler );
        var ownerSupplyCells	= ai.TentaclersToTargetCells( ownerSupply );
        ai.SortRisk( ownerSupplyCells, false );
        var inToAtk	= ai.FilterOnlyAttack( allTarInToAtk );
        var inToAtkCell	= ai.TentaclersToCells( inToAtk );
        // Two reach filters in a row keep cells within the smaller of the two budgets. At seed 40
        // and seedDis 2, (40 - 5) * 2 = 70 and then 17 * 2 = 34, so 34 applies; at seed 15 the
        // first budget, 20, is the tighter one.
        inToAtkCell		= ai.FilterReachable( thisCell, inToAtkCell, ( ai.GetSeed( thisCell ) - 5 ) * ai.GetSeedDistance( thisCell ) );
        inToAtkCell		= ai.FilterReachable( thisCell, inToAtkCell, 17 * ai.GetSeedDistance( thisCell ) );
        var inToAtkNotFatty	= ai.FilterExceptTribe( inToAtkCell, CellBase.Tribe.FATTY );
        ai.SortDistance( thisCell, inToAtkNotFatty );
        var freeEnemy	= ai.Difference( ai.GetAllEnemyCells( thisCell ), ai.GetAllTargets( thisCell ) );
        freeEnemy				= ai.FilterReachable( thisCell, freeEnemy, ( ai.GetSeed( thisCell ) - 5 ) * ai.GetSeedDistance( thisCell ) );
        // Free enemies get the same 17-seed cap as attackers, so both lists share one limit before
        // reachable attackers are removed from this one.
        freeEnemy				= ai.FilterReachable( thisCell, freeEnemy, 17 * ai.GetSeedDistance( thisCell ) );
        // Here the enemy list is distance-sorted, not risk-sorted as in AI_Mivolia_02.
        freeEnemy				= ai.Difference( freeEnemy, inToAtkCell );
        ai.SortDistance( thisCell, freeEnemy );
        var allNeu	= ai.Difference(ai.GetAllNeuCells(),ai.GetAllTargets(thisCell));
        // Neutrals have no 17-seed cap, so at high seed a neutral pick can lie farther away than
        // any attacker or enemy pick.
        allNeu			= ai.FilterReachable(thisCell,allNeu, ( ai.GetSeed( thisCell ) - 5 ) * ai.GetSeedDistance( thisCell ) );
        ai.SortDistance( thisCell, allNeu );
        var allAllyCell	= ai.Difference(ai.GetAllAlly(thisCell),ai.GetAllTargets(thisCell));
        // Allies keep ten seed in reserve and have no cap, and allies already supplying this cell
        // are not removed here, unlike in AI_Mivolia_02.
        allAllyCell		= ai.FilterReachable(thisCell,allAllyCell, ( ai.GetSeed( thisCell ) - 10 ) * ai.GetSeedDistance( thisCell ) );
        ai.SortDistance( thisCell, allAllyCell );

        // Each new link is gated only by the null check on available.
        var available = ai.GetAvailableTentacler( thisCell );

        // The calm branch uses ally thresholds of 0.5 and 0.0 by band, and the under-attack branch
        // uses 0.8 and 0.5. Those thresholds are the only difference between the two branches.
        if ( allTarInToAtk.Count <= allTarInToSupply.Count )
        {
            // Below one seed, all links go back and no target is chosen.
            if ( ai.GetSeed( thisCell ) < 1 )
            {
                ai.SetReturn( allTentacler );
            }
            else if ( ai.GetSeed( thisCell ) > 1 && ai.GetSeed( thisCell ) <= 5 )
            {

            }
            else if ( ai.GetSeed( thisCell ) > 5 && ai.GetSeed( thisCell ) <= 60 )
            {
                // Only the first list that qualifies gets a link, so one call starts at most one
                // new link.
                if ( available != null && inToAtkNotFatty.Count > 0 )
                {
                    ai.SetTarget( thisCell, inToAtkNotFatty[0] );
                }
                else
                if ( available != null && allAllyCell.Count > 0 && ai.GetRisk(allAllyCell[0]) > 0.5f)
                {
                    ai.SetTarget( thisCell, allAllyCell[0] );
                }
                else
                if ( available != null && allNeu.Count > 0 )
                {
                    ai.SetTarget( thisCell, allNeu[0] );
                }
                else
                if ( available != null && freeEnemy.Count > 0 )
                {
                    ai.SetTarget( thisCell, freeEnemy[0] );
                }
            }
            else if ( ai.GetSeed( thisCell ) > 60 )
            {
                if ( available != null && inToAtkNotFatty.Count > 0 )
                {
                    ai.SetTarget( thisCell, inToAtkNotFatty[0] );
                }
				else
                if ( available != null && allAllyCell.Count > 0 && ai.GetRisk(allAllyCell[0]) > 0.0f)
                {
                    ai.SetTarget( thisCell, allAllyCell[0] );
                }
                else
                if ( available != null && allNeu.Count > 0 )
                {
                    ai.SetTarget( thisCell, allNeu[0] );
                }
                else
                if ( available != null && freeEnemy.Count > 0 )
                {
                    ai.SetTarget( thisCell, freeEnemy[0] );
                }
            }

        }
        else if ( allTarInToAtk.Count > allTarInToSupply.Count )
        {
            if ( ai.GetSeed( thisCell ) < 1 )
            {
                ai.SetReturn( allTentacler );
            }
            else if ( ai.GetSeed( thisCell ) > 1 && ai.GetSeed( thisCell ) <= 5 )
            {

            }
            else if ( ai.GetSeed( thisCell ) > 5 && ai.GetSeed( thisCell ) <= 60 )
            {
                // While under attack, an ally in this band qualifies only with risk above 0.8.
                if ( available != null && inToAtkNotFatty.Count > 0 )
                {
                    ai.SetTarget( thisCell, inToAtkNotFatty[0] );
                }
				else
                if ( available != null && allAllyCell.Count > 0 && ai.GetRisk(allAllyCell[0]) > 0.8f)
                {
                    ai.SetTarget( thisCell, allAllyCell[0] );
                }
                else
                if ( available != null && allNeu.Count > 0 )
                {
                    ai.SetTarget( thisCell, allNeu[0] );
                }
                else
                if ( available != null && freeEnemy.Count > 0 )
                {
                    ai.SetTarget( thisCell, freeEnemy[0] );
                }
            }
            else if ( ai.GetSeed( thisCell ) > 60 )
            {
                if ( available != null && inToAtkNotFatty.Count > 0 )
                {
                    ai.SetTarget( thisCell, inToAtkNotFatty[0] );
                }
				else
                if ( available != null && allAllyCell.Count > 0 && ai.GetRisk(allAllyCell[0]) > 0.5f)
                {
                    ai.SetTarget( thisCell, allAllyCell[0] );
                }
                else
                if ( available != null && allNeu.Count > 0 )
                {
                    ai.SetTarget( thisCell, allNeu[0] );
                }
                else
                if ( available != null && freeEnemy.Count > 0 )
                {
                    ai.SetTarget( thisCell, freeEnemy[0] );
                }
            }
        }
    }
}
