/*
 * Runs one decision pass for an AI cell, the same way on both sides of a split on whether more
 * incoming tentaclers pass FilterAttack than FilterSupply. Seed below 1 returns all tentaclers;
 * seed 1 to 5 returns supply and neutral-bound ones; above 5 it may pull back one supply link.
 * Above 10 it also cuts linked neutral-bound links and overstretched attacks. A free tentacler
 * then goes to the first attacker, enemy or ally candidate, with no neutral step in that order.
 * Only the supply-majority side reports attack cuts to Mission.
 */
using System.Collections.Generic;
using UnityEngine;

public class AI_Super_03 : IAIBase
{
    public void GoAI(CellBase thisCell, CellAI ai)
    {
        int seed = ai.GetSeed(thisCell);
        float seedDist = ai.GetSeedDistance(thisCell);
        // For example, seed 14 at seedDist 0.5 gives a reach of 4.5 for attacker and enemy
        // candidates.
        float reachDist = (seed - 5) * seedDist;
        List<CellBase> targets = ai.GetAllTargets(thisCell);
        List<Tentacler> thisTargetTo = ai.GetAllTargetTo(thisCell);
        List<Tentacler> thisAttackTo = ai.FilterAttack(thisTargetTo);
        List<Tentacler> thisSupplyTo = ai.FilterSupply(thisTargetTo);
        List<Tentacler> thisTent = ai.GetAllTentaclers(thisCell);
        List<Tentacler> thisSupplyTent = ai.FilterSupply(thisTent);
        List<Tentacler> thisNeuTent = ai.FilterTargetTribe(thisTent, CellBase.Tribe.NEUTRALITY);
        List<Tentacler> thisAttackTent = ai.FilterOnlyAttack(thisTent);
        List<CellBase> supplyToCells = ai.TentaclersToTargetCells(thisSupplyTent);
        ai.SortRisk(supplyToCells, false);

        List<Tentacler> enemyAttTents = ai.FilterOnlyAttack(thisAttackTo);
        List<CellBase> enemyAttCells = ai.TentaclersToCells(enemyAttTents);
        enemyAttCells = ai.FilterReachable(thisCell, enemyAttCells, reachDist);
        List<CellBase> notFattyAttCells = ai.FilterExceptTribe(enemyAttCells, CellBase.Tribe.FATTY);
        // notFattyAttCells[0] is the first choice for a free tentacler on both sides.
        ai.SortDistance(thisCell, notFattyAttCells);

        List<CellBase> enemyCells = ai.Difference(ai.GetAllEnemyCells(thisCell), targets);
        enemyCells = ai.Difference(enemyCells, enemyAttCells);
        enemyCells = ai.FilterReachable(thisCell, enemyCells, reachDist);
        // SortRisk with true decides which enemy is picked when no attacker candidate is in reach.
        ai.SortRisk(enemyCells, true);

        List<CellBase> neuCells = ai.Difference(ai.GetAllNeuCells(), targets);
        neuCells = ai.FilterReachable(thisCell, neuCells, reachDist);
        ai.SortDistance(thisCell, neuCells);

        List<CellBase> supplierCells = ai.TentaclersToCells(thisSupplyTo);
        List<CellBase> allyCells = ai.Difference(ai.GetAllAlly(thisCell), targets);
        allyCells = ai.Difference(allyCells, supplierCells);
        // Allies reach only (seed - 10) * seedDist, so up to seed 10 this limit is zero or
        // negative.
        allyCells = ai.FilterReachable(thisCell, allyCells, (seed - 10) * seedDist);
        ai.SortDistance(thisCell, allyCells);


        // Only null is checked before each SetTarget below.
        Tentacler freeTent = ai.GetAvailableTentacler(thisCell);
        // Attack태로보다 Supply중인 태로가 많을 때
        if (thisAttackTo.Count <= thisSupplyTo.Count)
        {
            // 레벨이 최고 일때
            if (seed < 1)
            {
                // Seed below 1 returns every tentacler.
                ai.SetReturn(thisTent);
            }

            // 레벨에 따른 행동 분리
            else if (seed <= 5)
            {
                if (thisSupplyTent.Count > 0)
                {
                    // Seed 1 to 5 returns supply tentaclers, or neutral-bound ones only if there
                    // are none.
                    ai.SetReturn(thisSupplyTent);
                }
                else if (thisNeuTent.Count > 0)
                {
                    ai.SetReturn(thisNeuTent);
                }
            }

            else
            {
                if (thisSupplyTent.Count > 0 && 0 < enemyAttTents.Count)
                {
                    // Above seed 5, the first supply target is returned whenever supply tentaclers
                    // exist and an incoming tentacler passes FilterOnlyAttack.
                    ai.SetReturn(ai.GetTentacler(thisCell, supplyToCells[0]));
                }

                // 플레이어의 부대 모두 절단 (부대가 많이 밀리면 역효과일 수 있음)
                if (10 < seed && 0 < thisNeuTent.Count)
                {
                    foreach (Tentacler neuTent in thisNeuTent)
                    {
                        if (ai.GetTentaclerState(neuTent) == Tentacler.State.LINKED)
                        {
                            // Above seed 10, each linked neutral-bound tentacler is trimmed by one
                            // seedDist.
                            ai.CutDistance(neuTent, seedDist);
                        }
                    }
                }

                if (10 < seed && 0 < thisAttackTent.Count)
                {
                    foreach (Tentacler attTent in thisAttackTent)
                    {
                        if (ai.GetTentaclerState(attTent) == Tentacler.State.LINKED)
                        {
                            // 지나치게 밀렸을 때
                            if (ai.GetTentaclerDistance(attTent) / seedDist > 10f || ai.GetSeed(ai.GetTargetCell(attTent)) < ai.GetTentaclerDistance(attTent) / seedDist + 2)
                            {
                                // Cuts with 0.1 when the link is over 10 seed units or the
                                // target's seed is below the length in units plus 2. For example,
                                // length 4 at seedDist 0.5 is 8 units; a seed of 9 is below 10, so
                                // the link is cut.
                                ai.CutDistance(attTent, 0.1f);
                                // Reports the cut target to the object tagged Mission.
                                GameObject.FindGameObjectWithTag("Mission").GetComponent<Mission>().EnemyCut(ai.GetTargetCell(attTent));
                            }
                        }
                    }
                }

                // The order is attacker, then enemy, then ally; neutral cells are not offered
                // here.
                if (freeTent != null && 0 < notFattyAttCells.Count)
                {
                    ai.SetTarget(thisCell, notFattyAttCells[0]);
                }
                else if (freeTent != null && 0 < enemyCells.Count)
                {
                    ai.SetTarget(thisCell, enemyCells[0]);
                }
                else if (freeTent != null && 0 < allyCells.Count)
                {
                    ai.SetTarget(thisCell, allyCells[0]);
                }
            }
        }

        // Attack태로가 Supply중인 태로보다 많을 때
        else if (thisAttackTo.Count > thisSupplyTo.Count)
        {
            // 레벨이 최고 일때
            if (seed < 1)
            {
                // On the attack-majority side, seed below 1 again returns every tentacler.
                ai.SetReturn(thisTent);
            }

            // 레벨에 따른 행동 분리
            else if (seed <= 5)
            {
                if (thisSupplyTent.Count > 0 || thisNeuTent.Count > 0)
                {
                    // Both lists go to SetReturn if either has entries; attack tentaclers are
                    // returned only when neither does.
                    ai.SetReturn(thisSupplyTent);
                    ai.SetReturn(thisNeuTent);
                }
                else if (thisAttackTent.Count > 0)
                {
                    ai.SetReturn(thisAttackTent);
                }
            }

            else
            {
                if (thisSupplyTent.Count > 0 && 0 < enemyAttTents.Count)
                {
                    // Uses the same pull-back rule as the supply-majority side.
                    ai.SetReturn(ai.GetTentacler(thisCell, supplyToCells[0]));
                }

                // 플레이어의 부대 모두 절단 (부대가 많이 밀리면 역효과일 수 있음)
                if (10 < seed && 0 < thisNeuTent.Count)
                {
                    foreach (Tentacler neuTent in thisNeuTent)
                    {
                        if (ai.GetTentaclerState(neuTent) == Tentacler.State.LINKED)
                        {
                            ai.CutDistance(neuTent, seedDist);
                        }
                    }
                }

                if (10 < seed && 0 < thisAttackTent.Count)
                {
                    foreach (Tentacler attTent in thisAttackTent)
                    {
                        if (ai.GetTentaclerState(attTent) == Tentacler.State.LINKED)
                        {
                            // 지나치게 밀렸을 때
                            if (ai.GetTentaclerDistance(attTent) / seedDist > 10f || ai.GetSeed(ai.GetTargetCell(attTent)) < ai.GetTentaclerDistance(attTent) / seedDist + 2)
                            {
                                // Uses the same overstretch cut, without the Mission report.
                                ai.CutDistance(attTent, 0.1f);
                            }
                        }
                    }
                }

                if (freeTent != null && 0 < notFattyAttCells.Count)
                {
                    ai.SetTarget(thisCell, notFattyAttCells[0]);
                }
                else if (freeTent != null && 0 < enemyCells.Count)
                {
                    ai.SetTarget(thisCell, enemyCells[0]);
                }
                else if (freeTent != null && 0 < allyCells.Count && allyCells[0] != null)
                {
                    // The ally pick here also requires a non-null first entry.
                    ai.SetTarget(thisCell, allyCells[0]);
                }
            }
        }
    }
}
