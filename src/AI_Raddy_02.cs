/*
 * Runs one decision pass for a cell controlled by this AI. It gathers the cell's own tentaclers
 * and those aimed at it, builds candidate lists of attacking enemies, other enemies, neutral cells
 * and allies limited by a reach derived from the cell's seed, and then picks actions. The outer
 * split compares how many incoming tentaclers FilterAttack keeps with how many FilterSupply keeps.
 * Each side then branches on seed bands: below 1, 2 to 5, 6 to 60, and 61 and up. All effects go
 * through the CellAI calls SetReturn, CutDistance and SetTarget, plus a Mission report on some
 * cuts.
 */
using System.Collections.Generic;
using UnityEngine;

public class AI_Raddy_02 : IAIBase
{
    public void GoAI(CellBase thisCell, CellAI ai)
    {
        int seed = ai.GetSeed(thisCell);
        float seedDist = ai.GetSeedDistance(thisCell);
        // Reach grows with seed beyond 5. For example, seed 20 with seedDist 0.5 gives (20 - 5) *
        // 0.5 = 7.5; at seed 5 or below it is zero or negative. This is the limit FilterReachable
        // gets for attacker, enemy and neutral candidates.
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
        // SortRisk reorders this list in place with false. The return steps below act only on
        // supplyToCells[0], the entry this ordering puts first.
        ai.SortRisk(supplyToCells, false);

        List<Tentacler> enemyAttTents = ai.FilterOnlyAttack(thisAttackTo);
        List<CellBase> enemyAttCells = ai.TentaclersToCells(enemyAttTents);
        // Incoming attackers are first limited to reachDist, then FATTY cells are dropped and the
        // rest ordered by SortDistance. notFattyAttCells[0] is the first-choice strike-back target
        // in every SetTarget cascade.
        enemyAttCells = ai.FilterReachable(thisCell, enemyAttCells, reachDist);
        List<CellBase> notFattyAttCells = ai.FilterExceptTribe(enemyAttCells, CellBase.Tribe.FATTY);
        ai.SortDistance(thisCell, notFattyAttCells);

        // Enemy candidates have current targets and the unfiltered-by-tribe attacker list removed
        // before the reach filter. The SortRisk call with true fixes which cell is enemyCells[0].
        List<CellBase> enemyCells = ai.Difference(ai.GetAllEnemyCells(thisCell), targets);
        enemyCells = ai.Difference(enemyCells, enemyAttCells);
        enemyCells = ai.FilterReachable(thisCell, enemyCells, reachDist);
        ai.SortRisk(enemyCells, true);

        // Neutral cells already targeted are removed, then reach-limited and distance-ordered, so
        // neuCells[0] is the neutral pick.
        List<CellBase> neuCells = ai.Difference(ai.GetAllNeuCells(), targets);
        neuCells = ai.FilterReachable(thisCell, neuCells, reachDist);
        ai.SortDistance(thisCell, neuCells);

        List<CellBase> supplierCells = ai.TentaclersToCells(thisSupplyTo);
        List<CellBase> allyCells = ai.Difference(ai.GetAllAlly(thisCell), targets);
        allyCells = ai.Difference(allyCells, supplierCells);
        // Allies get a shorter reach, (seed - 10) * seedDist. At seed 20 and seedDist 0.5 that is
        // 5 instead of 7.5. Cells already supplying this one are removed first.
        allyCells = ai.FilterReachable(thisCell, allyCells, (seed - 10) * seedDist);
        ai.SortDistance(thisCell, allyCells);


        // Both values are read once, before any return or cut below. Every SetTarget in this AI
        // also needs freeTentCount != 1, so a cell reporting exactly one available tentacler
        // starts no new link here.
        int freeTentCount = ai.GetAvaliableTentaclerCount(thisCell);
        Tentacler freeTent = ai.GetAvailableTentacler(thisCell);

        // Attack태로보다 Supply중인 태로가 많을 때
        if (thisAttackTo.Count <= thisSupplyTo.Count)
        {
            // 레벨이 최고 일때
            if (seed < 1)
            {
                // Seed below 1 returns every tentacler. A seed of exactly 1 matches none of the
                // bands that follow, so no action is taken for it.
                ai.SetReturn(thisTent);
            }

            // 레벨에 따른 행동 분리
            else if (1 < seed && seed <= 5)
            {
                if (thisSupplyTent.Count > 0)
                {
                    // Seed 2 to 5 returns supply tentaclers first. Neutral-bound ones are returned
                    // only when there are no supply tentaclers.
                    ai.SetReturn(thisSupplyTent);
                }
                else if (thisNeuTent.Count > 0)
                {
                    ai.SetReturn(thisNeuTent);
                }
            }

            else if (5 < seed && seed <= 60)
            {
                // Seed 6 to 60 pulls back the first supply target only when its risk is below
                // -1.5. This is a separate if, so a new target can still be set in the same pass.
                if (thisSupplyTent.Count > 0 && ai.GetRisk(supplyToCells[0]) < -1.5)
                {
                    ai.SetReturn(ai.GetTentacler(thisCell, supplyToCells[0]));
                }
                // Priority order is the first non-FATTY attacker, then the first enemy, then the
                // first neutral, then the first ally if its risk exceeds 0.5. Only the first
                // matching case acts.
                if (freeTent != null && freeTentCount != 1 && 0 < notFattyAttCells.Count)
                {
                    ai.SetTarget(thisCell, notFattyAttCells[0]);
                }
                else if (freeTent != null && freeTentCount != 1 && 0 < enemyCells.Count)
                {
                    ai.SetTarget(thisCell, enemyCells[0]);
                }
                else if (freeTent != null && freeTentCount != 1 && 0 < neuCells.Count)
                {
                    ai.SetTarget(thisCell, neuCells[0]);
                }
                else if (freeTent != null && freeTentCount != 1 && 0 < allyCells.Count && ai.GetRisk(allyCells[0]) > 0.5)
                {
                    ai.SetTarget(thisCell, allyCells[0]);
                }
            }

            else if (seed > 60)
            {
                // Seed above 60 uses a stricter supply-return threshold of -2.
                if (thisSupplyTent.Count > 0 && ai.GetRisk(supplyToCells[0]) < -2)
                {
                    ai.SetReturn(ai.GetTentacler(thisCell, supplyToCells[0]));
                }
                if (0 < thisAttackTent.Count)
                {
                    foreach (Tentacler attTent in thisAttackTent)
                    {
                        // A linked attack tentacler is shortened when the target's seed is below
                        // the link length in seed units plus 5. For example, length 10 at seedDist
                        // 0.5 is 20 units; a target seed of 12 is below 25, so CutDistance
                        // receives 10 - (12 + 2) * 0.5 = 3.
                        if (ai.GetTentaclerState(attTent) == Tentacler.State.LINKED && ai.GetSeed(ai.GetTargetCell(attTent)) < ai.GetTentaclerDistance(attTent) / seedDist + 5)
                        {
                            ai.CutDistance(attTent, ai.GetTentaclerDistance(attTent) - (ai.GetSeed(ai.GetTargetCell(attTent)) + 2) * seedDist);
                            // For each cut, this looks up the object tagged Mission and reports
                            // the target cell through EnemyCut.
                            GameObject.FindGameObjectWithTag("Mission").GetComponent<Mission>().EnemyCut(ai.GetTargetCell(attTent));
                        }
                    }
                }

                // Uses the same cascade as the 6 to 60 band, except the ally case needs only a
                // risk above 0.
                if (freeTent != null && freeTentCount != 1 && 0 < notFattyAttCells.Count)
                {
                    ai.SetTarget(thisCell, notFattyAttCells[0]);
                }
                else if (freeTent != null && freeTentCount != 1 && 0 < enemyCells.Count)
                {
                    ai.SetTarget(thisCell, enemyCells[0]);
                }
                else if (freeTent != null && freeTentCount != 1 && 0 < neuCells.Count)
                {
                    ai.SetTarget(thisCell, neuCells[0]);
                }
                else if (freeTent != null && freeTentCount != 1 && 0 < allyCells.Count && ai.GetRisk(allyCells[0]) > 0)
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
                // When more incoming tentaclers are attacks, seed below 1 again returns every
                // tentacler.
                ai.SetReturn(thisTent);
            }

            // 레벨에 따른 행동 분리
            else if (1 < seed && seed <= 5)
            {
                if (thisSupplyTent.Count > 0 || thisNeuTent.Count > 0)
                {
                    // If either list has entries, both are passed to SetReturn, so one call may
                    // receive an empty list. Attack tentaclers are returned only when neither list
                    // has entries.
                    ai.SetReturn(thisSupplyTent);
                    ai.SetReturn(thisNeuTent);
                }
                else if (thisAttackTent.Count > 0)
                {
                    ai.SetReturn(thisAttackTent);
                }
            }

            else if (5 < seed && seed <= 60)
            {
                // On this side, the same seed band pulls back a supply target at risk below -1
                // rather than -1.5.
                if (thisSupplyTent.Count > 0 && ai.GetRisk(supplyToCells[0]) < -1)
                {
                    ai.SetReturn(ai.GetTentacler(thisCell, supplyToCells[0]));
                }
                // The ally step in this cascade requires a risk above 0.8.
                if (freeTent != null && freeTentCount != 1 && 0 < notFattyAttCells.Count)
                {
                    ai.SetTarget(thisCell, notFattyAttCells[0]);
                }
                else if (freeTent != null && freeTentCount != 1 && 0 < enemyCells.Count)
                {
                    ai.SetTarget(thisCell, enemyCells[0]);
                }
                else if (freeTent != null && freeTentCount != 1 && 0 < neuCells.Count)
                {
                    ai.SetTarget(thisCell, neuCells[0]);
                }
                else if (freeTent != null && freeTentCount != 1 && 0 < allyCells.Count && ai.GetRisk(allyCells[0]) > 0.8)
                {
                    ai.SetTarget(thisCell, allyCells[0]);
                }
            }

            else if (seed > 60)
            {
                // Above seed 60 on this side, the supply-return threshold is -1.5.
                if (thisSupplyTent.Count > 0 && ai.GetRisk(supplyToCells[0]) < -1.5)
                {
                    ai.SetReturn(ai.GetTentacler(thisCell, supplyToCells[0]));
                }
                if (0 < thisAttackTent.Count)
                {
                    foreach (Tentacler attTent in thisAttackTent)
                    {
                        if (ai.GetTentaclerState(attTent) == Tentacler.State.LINKED && ai.GetSeed(ai.GetTargetCell(attTent)) < ai.GetTentaclerDistance(attTent) / seedDist + 5)
                        {
                            // Uses the same shortening rule as the supply-majority side, but these
                            // cuts are not reported to Mission.
                            ai.CutDistance(attTent, ai.GetTentaclerDistance(attTent) - (ai.GetSeed(ai.GetTargetCell(attTent)) + 2) * seedDist);
                        }
                    }
                }

                // Ally reinforcement here requires a risk above 0.5.
                if (freeTent != null && freeTentCount != 1 && 0 < notFattyAttCells.Count)
                {
                    ai.SetTarget(thisCell, notFattyAttCells[0]);
                }
                else if (freeTent != null && freeTentCount != 1 && 0 < enemyCells.Count)
                {
                    ai.SetTarget(thisCell, enemyCells[0]);
                }
                else if (freeTent != null && freeTentCount != 1 && 0 < neuCells.Count)
                {
                    ai.SetTarget(thisCell, neuCells[0]);
                }
                else if (freeTent != null && freeTentCount != 1 && 0 < allyCells.Count && ai.GetRisk(allyCells[0]) > 0.5)
                {
                    ai.SetTarget(thisCell, allyCells[0]);
                }
            }
        }
    }
}
