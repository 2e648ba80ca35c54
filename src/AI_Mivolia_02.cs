/*
 * Decides, for one cell per call, which links to pull back, which attack links to shorten and
 * which single new target to link to, using only queries and commands on the passed CellAI. GoAI
 * first builds every candidate list: incoming attack and supply links, this cell's own links split
 * by kind, and reachable enemy, neutral and ally cells, each filtered and sorted so that index 0
 * is the pick. It then branches twice, first on whether incoming attack links outnumber incoming
 * supply links and then on the cell's seed band. Within a band, retreats and cuts run before the
 * new-link choice, so one call can issue several commands.
 */
using System;
using System.Linq;
using UnityEngine;

public class AI_Mivolia_02 : IAIBase
{
    public AI_Mivolia_02() { }

    /// <summary>
    /// Every candidate list is built before any SetReturn, CutDistance or SetTarget is issued, so
    /// the lists reflect the state on entry to this call.
    /// </summary>
    public void GoAI( CellBase thisCell, CellAI ai )
    {
        var seed	= ai.GetSeed( thisCell );
        var seedDis	= ai.GetSeedDistance( thisCell );
        // This is the reach budget for new links: five seed are held back and the rest is
        // multiplied by the per-seed distance. With seed 20 and seedDis 2 it is (20 - 5) * 2 = 30;
        // at seed 5 or below it is zero or less.
        var reach	= ( seed - 5 ) * seedDis;
        // These are the cells this cell already targets; the Difference calls below take them out
        // so that no second link goes to the same cell.
        var allTar	= ai.GetAllTargets( thisCell );
        var allTarInTo	= ai.GetAllTargetTo( thisCell );
        var allTarInToAtk	= ai.FilterAttack( allTarInTo );
        var allTarInToSupply	= ai.FilterSupply( allTarInTo );
        var allTentacler	= ai.GetAllTentaclers( thisCell );
        var ownerSupply		= ai.FilterSupply( allTentacler );
        var ownerAtkNeutrality	= ai.FilterTargetTribe( allTentacler, CellBase.Tribe.NEUTRALITY );
        var ownerAtk = ai.FilterOnlyAttack( allTentacler );
        var ownerSupplyCells	= ai.TentaclersToTargetCells( ownerSupply );
        // Only ownerSupplyCells[0] is read later, against a negative risk threshold, so this sort
        // order decides which supply link is the candidate to pull back.
        ai.SortRisk( ownerSupplyCells, false );
        var inToAtk	= ai.FilterOnlyAttack( allTarInToAtk );
        var inToAtkCell	= ai.TentaclersToCells( inToAtk );
        // Only attackers within the reach budget are kept, so inToAtkNotFatty holds counterattack
        // candidates this cell can actually reach.
        inToAtkCell		= ai.FilterReachable( thisCell, inToAtkCell, reach );
        var inToAtkNotFatty	= ai.FilterExceptTribe( inToAtkCell, CellBase.Tribe.FATTY );
        ai.SortDistance( thisCell, inToAtkNotFatty );
        var freeEnemy	= ai.Difference( ai.GetAllEnemyCells( thisCell ), allTar );
        // Attackers are removed here because inToAtkNotFatty covers them with its own priority.
        freeEnemy				= ai.Difference( freeEnemy, inToAtkCell );
        freeEnemy				= ai.FilterReachable( thisCell, freeEnemy, reach );
        // Enemies are ordered by risk with true, while attackers, neutrals and allies are ordered
        // by distance, so the enemy pick is the first in risk order rather than the nearest.
        ai.SortRisk( freeEnemy, true );
        var allNeu	= ai.Difference(ai.GetAllNeuCells(),allTar);
        allNeu			= ai.FilterReachable(thisCell,allNeu,reach);
        ai.SortDistance( thisCell, allNeu );
        var supplierCells = ai.TentaclersToCells( allTarInToSupply );
        var allAllyCell = ai.Difference( ai.GetAllAlly(thisCell),allTar);
        // Allies that already send supply to this cell are skipped, so no link is sent back along
        // a supply line.
        allAllyCell		= ai.Difference( allAllyCell, supplierCells);
        // Allies get a tighter budget with ten seed held back: with seed 20 and seedDis 2 it is
        // 20, against 30 for attackers, enemies and neutrals.
        allAllyCell		= ai.FilterReachable(thisCell,allAllyCell, ( seed - 10 ) * seedDis );
        ai.SortDistance( thisCell, allAllyCell );

        // availableCount feeds the availableCount != 1 reserve below, while available is only
        // checked for null.
        var availableCount = ai.GetAvaliableTentaclerCount( thisCell );
        var available = ai.GetAvailableTentacler( thisCell );

        // This calm case is also taken when there are no incoming links of either kind, since 0 <=
        // 0.
        if ( allTarInToAtk.Count <= allTarInToSupply.Count )
        {
            // Below one seed, every link of this cell is returned and no new target is chosen.
            if ( seed < 1 )
            {
                ai.SetReturn( allTentacler );
            }
            else if ( seed > 1 && seed <= 5 )
            {
                // In the low band, supply links go back first; links to neutral cells are pulled
                // back only when there is no supply link.
                if ( ownerSupply.Count > 0 )
                {
                    ai.SetReturn( ownerSupply );
                }
                else if ( ownerAtkNeutrality.Count > 0 )
                {
                    ai.SetReturn( ownerAtkNeutrality );
                }
            }
            else if ( seed > 5 && seed <= 60 )
            {
                // This pulls back the one supply link to the first ownerSupplyCells entry when
                // that cell's risk is under -1.5. The new-link choice below still runs in the same
                // call.
                if ( ownerSupply.Count > 0 && ai.GetRisk( ownerSupplyCells[0] ) < -1.5f )
                {
                    ai.SetReturn( ai.GetTentacler( thisCell, ownerSupplyCells[0] ) );
                }

                // availableCount != 1 keeps the last available link unused. Priority runs
                // counterattack, then needy ally, then neutral, then enemy.
                if ( available != null && availableCount != 1 && inToAtkNotFatty.Count > 0)
                {
                    ai.SetTarget( thisCell, inToAtkNotFatty[0] );
                }else
				if ( available != null && availableCount != 1 && allAllyCell.Count > 0 && ai.GetRisk(allAllyCell[0]) > 0.5f )
				{
                    ai.SetTarget( thisCell, allAllyCell[0] );
	            }else
                if ( available != null && availableCount != 1 && allNeu.Count > 0)
                {
                    ai.SetTarget( thisCell, allNeu[0] );
                }else 
                if ( available != null && availableCount != 1 && freeEnemy.Count > 0)
                {
                    ai.SetTarget( thisCell, freeEnemy[0] );
                }
            }
            else if ( seed > 60 )
            {
                // In the high band, the supply pullback needs risk under -2.0, which is stricter
                // than -1.5 in the band below.
                if ( ownerSupply.Count > 0 && ai.GetRisk( ownerSupplyCells[0] ) < -2.0f )
                {
                    ai.SetReturn( ai.GetTentacler( thisCell, ownerSupplyCells[0] ) );
                }

                if ( ownerAtk.Count > 0 )
                {
                    foreach ( var t in ownerAtk )
                    {
                        // An attack link is cut when its target's seed is below the link length in
                        // seeds plus five. For example, with length 40, seedDis 2 and target seed
                        // 10: 10 < 40 / 2 + 5 = 25, so the link is cut.
                        if ( ai.GetTentaclerState( t ) == Tentacler.State.LINKED && ai.GetSeed( ai.GetTargetCell( t ) ) < ai.GetTentaclerDistance( t ) / seedDis + 5.0f )
                        {
                            // The value passed is the link length minus (target seed + 2) *
                            // seedDis: 40 - (10 + 2) * 2 = 16 with the numbers above.
                            ai.CutDistance( t, ai.GetTentaclerDistance( t ) - ( ai.GetSeed( ai.GetTargetCell( t ) ) + 2 ) * seedDis );
                            // Each cut looks up the object tagged Mission and reports the target
                            // cell to it; the under-attack branch cuts without this report.
                            GameObject.FindGameObjectWithTag("Mission").GetComponent<Mission>().EnemyCut(ai.GetTargetCell(t));
                        }
                    }
                }

                // In this band, the ally fallback needs only risk above 0.0, against 0.5 in the
                // band below.
                if ( available != null && availableCount != 1 && inToAtkNotFatty.Count > 0 )
                {
                    ai.SetTarget( thisCell, inToAtkNotFatty[0] );
                }
                else
                if ( available != null && availableCount != 1 && allAllyCell.Count > 0 && ai.GetRisk(allAllyCell[0]) > 0.0f)
                {
                    ai.SetTarget( thisCell, allAllyCell[0] );
                }else
                if ( available != null && availableCount != 1 && allNeu.Count > 0)
                {
                    ai.SetTarget( thisCell, allNeu[0] );
                }else 
                if ( available != null && availableCount != 1 && freeEnemy.Count > 0)
                {
                    ai.SetTarget( thisCell, freeEnemy[0] );
                }
            }

        }
        else if ( allTarInToAtk.Count > allTarInToSupply.Count )
        {
            // Under attack the bands repeat, but the supply pullback is looser (-1.0 and -1.5) and
            // the ally thresholds are stricter (0.8 and 0.5).
            if ( seed < 1 )
            {
                ai.SetReturn( allTentacler );
            }
            else if ( seed > 1 && seed <= 5 )
            {
                // If either supply or neutral-target links exist, both groups are returned
                // together; attack links go back only when neither group exists.
                if ( ownerSupply.Count > 0 || ownerAtkNeutrality.Count > 0 )
                {
                    ai.SetReturn( ownerSupply );
                    ai.SetReturn( ownerAtkNeutrality );
                }
                else if ( ownerAtk.Count > 0 )
                {
                    ai.SetReturn( ownerAtk );
                }
            }
            else if ( seed > 5 && seed <= 60 )
            {
                if ( ownerSupply.Count > 0 && ai.GetRisk( ownerSupplyCells[0] ) < -1.0f )
                {
                    ai.SetReturn( ai.GetTentacler( thisCell, ownerSupplyCells[0] ) );
                }

                // While under attack, an ally in this band qualifies only with risk above 0.8, the
                // highest ally threshold in this class.
                if ( available != null && availableCount != 1 && inToAtkNotFatty.Count > 0 )
                {
                    ai.SetTarget( thisCell, inToAtkNotFatty[0] );
                }
                else
                if ( available != null && availableCount != 1 && allAllyCell.Count > 0 && ai.GetRisk( allAllyCell[0] ) > 0.8f )
                {
                    ai.SetTarget( thisCell, allAllyCell[0] );
                }else
                if ( available != null && availableCount != 1 && allNeu.Count > 0)
                {
                    ai.SetTarget( thisCell, allNeu[0] );
                }else 
                if ( available != null && availableCount != 1 && freeEnemy.Count > 0)
                {
                    ai.SetTarget( thisCell, freeEnemy[0] );
                }
            }
            else if ( seed > 60 )
            {
                if ( ownerSupply.Count > 0 && ai.GetRisk( ownerSupplyCells[0] ) < -1.5f )
                {
                    ai.SetReturn( ai.GetTentacler( thisCell, ownerSupplyCells[0] ) );
                }

                if ( ownerAtk.Count > 0 )
                {
                    foreach ( var t in ownerAtk )
                    {
                        // This uses the same cut test and value as the calm high band, but makes
                        // no Mission report.
                        if ( ai.GetTentaclerState( t ) == Tentacler.State.LINKED && ai.GetSeed( ai.GetTargetCell( t ) ) < ai.GetTentaclerDistance( t ) / seedDis + 5.0f )
                        {
                            ai.CutDistance( t, ai.GetTentaclerDistance( t ) - ( ai.GetSeed( ai.GetTargetCell( t ) ) + 2 ) * seedDis );
                        }
                    }
                }

                if ( available != null && availableCount != 1 && inToAtkNotFatty.Count > 0 )
                {
                    ai.SetTarget( thisCell, inToAtkNotFatty[0] );
                }
                else
                if ( available != null && availableCount != 1 && allAllyCell.Count > 0 && ai.GetRisk(allAllyCell[0]) > 0.5f)
                {
                    ai.SetTarget( thisCell, allAllyCell[0] );
	            }else
                if ( available != null && availableCount != 1 && allNeu.Count > 0)
                {
                    ai.SetTarget( thisCell, allNeu[0] );
                }else 
                if ( available != null && availableCount != 1 && freeEnemy.Count > 0)
                {
                    ai.SetTarget( thisCell, freeEnemy[0] );
                }
            }
        }
	}
}
