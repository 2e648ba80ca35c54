/*
 * Decides, per call, which links one cell pulls back, which attack links it shortens and which one
 * new target it links to, through commands on the passed CellAI. Candidate lists are built once up
 * front, each filtered by reach and sorted so that index 0 is the pick. Control splits on whether
 * incoming attack links outnumber incoming supply links, then on seed band, and within each band
 * retreats and cuts run before the new-link choice. In the calm high band, each cut is also
 * reported to Mission.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Like AI_Mivolia_02 but with no availableCount != 1 reserve, and it prefers enemy and neutral
/// cells over allies when choosing a new link.
/// </summary>
public class AI_Raddy_01 : IAIBase
{
    public AI_Raddy_01() { }

    public void GoAI( CellBase thisCell, CellAI ai )
    {
        var seed	= ai.GetSeed( thisCell );
        var seedDis	= ai.GetSeedDistance( thisCell );
        // This is the reach budget for attackers, enemies and neutrals: (seed - 5) * seedDis, for
        // example 30 at seed 20 and seedDis 2. Allies use (seed - 10) * seedDis, which is 20 for
        // the same numbers.
        var reach	= ( seed - 5 ) * seedDis;
        var allTar	= ai.GetAllTargets( thisCell );
        var allTarInTo	= ai.GetAllTargetTo( thisCell );
        var allTarInToAtk	= ai.FilterAttack( allTarInTo );
        var allTarInToSupply	= ai.FilterSupply( allTarInTo );
        var allTentacler	= ai.GetAllTentaclers( thisCell );
        var ownerSupply		= ai.FilterSupply( allTentacler );
        var ownerAtkNeutrality	= ai.FilterTargetTribe( allTentacler, CellBase.Tribe.NEUTRALITY );
        var ownerAtk = ai.FilterOnlyAttack( allTentacler );
        var ownerSupplyCells	= ai.TentaclersToTargetCells( ownerSupply );
        ai.SortRisk( ownerSupplyCells, false );
        var inToAtk	= ai.FilterOnlyAttack( allTarInToAtk );
        var inToAtkCell	= ai.TentaclersToCells( inToAtk );
        inToAtkCell		= ai.FilterReachable( thisCell, inToAtkCell, reach );
        var inToAtkNotFatty	= ai.FilterExceptTribe( inToAtkCell, CellBase.Tribe.FATTY );
        ai.SortDistance( thisCell, inToAtkNotFatty );
        var freeEnemy	= ai.Difference( ai.GetAllEnemyCells( thisCell ), allTar );
        // Attackers are removed from free enemies, so one cell never sits in both lists; the
        // counterattack list is tested first.
        freeEnemy				= ai.Difference( freeEnemy, inToAtkCell );
        freeEnemy				= ai.FilterReachable( thisCell, freeEnemy, reach );
        // Enemies are ordered by risk, while attackers, neutrals and allies are ordered by
        // distance.
        ai.SortRisk( freeEnemy, true );
        var allNeu	= ai.Difference(ai.GetAllNeuCells(),allTar);
        allNeu			= ai.FilterReachable(thisCell,allNeu,reach);
        ai.SortDistance( thisCell, allNeu );
        var supplierCells = ai.TentaclersToCells( allTarInToSupply );
        var allAllyCell = ai.Difference( ai.GetAllAlly(thisCell),allTar);
        // Allies that already send supply to this cell are excluded.
        allAllyCell		= ai.Difference( allAllyCell, supplierCells);
        allAllyCell		= ai.FilterReachable(thisCell,allAllyCell, ( seed - 10 ) * seedDis );
        ai.SortDistance( thisCell, allAllyCell );

        // Only null is checked on available, so the last free link can be spent.
        var available = ai.GetAvailableTentacler( thisCell );

        // This calm case is also taken when there are no incoming links of either kind.
        if ( allTarInToAtk.Count <= allTarInToSupply.Count )
        {
            if ( seed < 1 )
            {
                ai.SetReturn( allTentacler );
            }
            else if ( seed > 1 && seed <= 5 )
            {
                // In the low band, supply links are returned first, and neutral-target links only
                // when no supply link exists.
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
                // This pulls back the supply link to the first ownerSupplyCells entry when that
                // cell's risk is below -1.5. The new-target choice below still runs in the same
                // call.
                if ( ownerSupply.Count > 0 && ai.GetRisk( ownerSupplyCells[0] ) < -1.5f )
                {
                    ai.SetReturn( ai.GetTentacler( thisCell, ownerSupplyCells[0] ) );
                }

                // Allies are the last resort here, and one qualifies only with risk above 0.5.
                if ( available != null && inToAtkNotFatty.Count > 0)
                {
                    ai.SetTarget( thisCell, inToAtkNotFatty[0] );
                }
                else if ( available != null && freeEnemy.Count > 0)
                {
                    ai.SetTarget( thisCell, freeEnemy[0] );
                }
                else if ( available != null && allNeu.Count > 0)
                {
                    ai.SetTarget( thisCell, allNeu[0] );
                }
				else
				if ( available != null && allAllyCell.Count > 0 && ai.GetRisk(allAllyCell[0]) > 0.5f )
				{
                    ai.SetTarget( thisCell, allAllyCell[0] );
	            }
            }
            else if ( seed > 60 )
            {
                // At -2.0, this is the strictest supply pullback threshold in this class.
                if ( ownerSupply.Count > 0 && ai.GetRisk( ownerSupplyCells[0] ) < -2.0f )
                {
                    ai.SetReturn( ai.GetTentacler( thisCell, ownerSupplyCells[0] ) );
                }

                if ( ownerAtk.Count > 0 )
                {
                    foreach ( var t in ownerAtk )
                    {
                        // The cut test is target seed below link length / seedDis + 5. With length
                        // 40, seedDis 2 and target seed 10: 10 < 25, so CutDistance gets 40 - (10
                        // + 2) * 2 = 16.
                        if ( ai.GetTentaclerState( t ) == Tentacler.State.LINKED && ai.GetSeed( ai.GetTargetCell( t ) ) < ai.GetTentaclerDistance( t ) / seedDis + 5.0f )
                        {
                            ai.CutDistance( t, ai.GetTentaclerDistance( t ) - ( ai.GetSeed( ai.GetTargetCell( t ) ) + 2 ) * seedDis );
							// The object tagged Mission is looked up on every cut and told the
							// target cell; the under-attack branch cuts without this call.
							GameObject.FindGameObjectWithTag("Mission").GetComponent<Mission>().EnemyCut(ai.GetTargetCell(t));
                        }
                    }
                }

                if ( available != null && inToAtkNotFatty.Count > 0 )
                {
                    ai.SetTarget( thisCell, inToAtkNotFatty[0] );
                }

				else if ( available != null && freeEnemy.Count > 0)
                {
                    ai.SetTarget( thisCell, freeEnemy[0] );
                }
                else if ( available != null && allNeu.Count > 0)
                {
                    ai.SetTarget( thisCell, allNeu[0] );
                }
				
				else
                if ( available != null && allAllyCell.Count > 0 && ai.GetRisk(allAllyCell[0]) > 0.0f)
                {
                    ai.SetTarget( thisCell, allAllyCell[0] );
	            }
            }

        }
        else if ( allTarInToAtk.Count > allTarInToSupply.Count )
        {
            if ( seed < 1 )
            {
                ai.SetReturn( allTentacler );
            }
            else if ( seed > 1 && seed <= 5 )
            {
                // If either supply or neutral-target links exist, both groups are returned; attack
                // links go back only when neither group exists.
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
                // Under attack, the supply pullback threshold in this band loosens to -1.0.
                if ( ownerSupply.Count > 0 && ai.GetRisk( ownerSupplyCells[0] ) < -1.0f )
                {
                    ai.SetReturn( ai.GetTentacler( thisCell, ownerSupplyCells[0] ) );
                }

                // The order is the same as in the calm branch, but the ally fallback needs risk
                // above 0.8 here and above 0.5 in the band after.
                if ( available != null && inToAtkNotFatty.Count > 0 )
                {
                    ai.SetTarget( thisCell, inToAtkNotFatty[0] );
                }
                else if ( available != null && freeEnemy.Count > 0)
                {
                    ai.SetTarget( thisCell, freeEnemy[0] );
                }
                else if ( available != null && allNeu.Count > 0)
                {
                    ai.SetTarget( thisCell, allNeu[0] );
                }
				else
                if ( available != null && allAllyCell.Count > 0 && ai.GetRisk( allAllyCell[0] ) > 0.8f )
                {
                    ai.SetTarget( thisCell, allAllyCell[0] );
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
                        // This uses the same cut test and value as the calm high band, without the
                        // Mission report.
                        if ( ai.GetTentaclerState( t ) == Tentacler.State.LINKED && ai.GetSeed( ai.GetTargetCell( t ) ) < ai.GetTentaclerDistance( t ) / seedDis + 5.0f )
                        {
                            ai.CutDistance( t, ai.GetTentaclerDistance( t ) - ( ai.GetSeed( ai.GetTargetCell( t ) ) + 2 ) * seedDis );
                        }
                    }
                }

                if ( available != null && inToAtkNotFatty.Count > 0 )
                {
                    ai.SetTarget( thisCell, inToAtkNotFatty[0] );
                }
                else if ( available != null && freeEnemy.Count > 0)
                {
                    ai.SetTarget( thisCell, freeEnemy[0] );
                }
                else if ( available != null && allNeu.Count > 0)
                {
                    ai.SetTarget( thisCell, allNeu[0] );
                }

				else
                if ( available != null && allAllyCell.Count > 0 && ai.GetRisk(allAllyCell[0]) > 0.5f)
                {
                    ai.SetTarget( thisCell, allAllyCell[0] );
	            }
            }
        }
	}
}
