/*
 * Runs one decision pass for an AI cell in one of three modes chosen by seed and incoming attacks.
 * Seed 1 or below returns all tentaclers. Seed below 10, while at least one incoming tentacler
 * passes FilterAttack, pulls links back or trims them and then answers an attacker. Otherwise the
 * cell trims overextended attack and neutral links and walks a long target cascade. The candidate
 * lists are built once up front from the cell's tentaclers, those aimed at it, and reach-limited
 * enemy, neutral and ally cells.
 */
using System.Collections.Generic;
using UnityEngine;

public class AI_Super_01 : IAIBase
{

    public void GoAI(CellBase thisCell, CellAI ai)
    {
        int seed = ai.GetSeed(thisCell);
        float seedDist = ai.GetSeedDistance(thisCell);
        // For example, seed 15 at seedDist 0.5 gives a reach of 5. Here the same reach also limits
        // allies.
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
        // supplyToCells[0] after this sort is the only supply target the last mode may pull back.
        ai.SortRisk(supplyToCells, false);

        List<Tentacler> enemyAttTents = ai.FilterOnlyAttack(thisAttackTo);
        List<CellBase> enemyAttCells = ai.TentaclersToCells(enemyAttTents);
        enemyAttCells = ai.FilterReachable(thisCell, enemyAttCells, reachDist);
        List<CellBase> notFattyAttCells = ai.FilterExceptTribe(enemyAttCells, CellBase.Tribe.FATTY);
        ai.SortDistance(thisCell, notFattyAttCells);

        List<CellBase> enemyCells = ai.Difference(ai.GetAllEnemyCells(thisCell), targets);
        enemyCells = ai.Difference(enemyCells, enemyAttCells);
        enemyCells = ai.FilterReachable(thisCell, enemyCells, reachDist);
        ai.SortRisk(enemyCells, true);

        List<CellBase> neuCells = ai.Difference(ai.GetAllNeuCells(), targets);
        neuCells = ai.FilterReachable(thisCell, neuCells, reachDist);
        ai.SortDistance(thisCell, neuCells);

        List<CellBase> supplierCells = ai.TentaclersToCells(thisSupplyTo);
        List<CellBase> allyCells = ai.Difference(ai.GetAllAlly(thisCell), targets);
        allyCells = ai.Difference(allyCells, supplierCells);
        allyCells = ai.FilterReachable(thisCell, allyCells, reachDist);
        ai.SortDistance(thisCell, allyCells);

        // Only the null check is used. This AI sets no minimum on the number of available
        // tentaclers.
        Tentacler freeTent = ai.GetAvailableTentacler(thisCell);

        // 레벨이 1 이하
        if (seed <= 1)
        {
            // Seed 1 or below returns every tentacler.
            ai.SetReturn(thisTent);
        }

        // 레벨이 10 미만 AND 공격 중인 청소년 부대 존재
        else if (seed < 10 && 1 <= thisAttackTo.Count)
        {
            if (thisSupplyTent.Count > 0)
            {
                // In this defensive mode, all supply tentaclers are returned unconditionally.
                ai.SetReturn(thisSupplyTent);
            }
            if (thisNeuTent.Count > 0)
            {
                foreach (Tentacler neuTent in thisNeuTent)
                {
                    // A linked neutral-bound tentacler longer in seed units than the target's seed
                    // plus 2 is trimmed by one seedDist. For example, length 5 at seedDist 0.5 is
                    // 10 units, above 7 + 2, so it is cut. Any other neutral-bound tentacler,
                    // including an unlinked one, is returned.
                    if (ai.GetTentaclerState(neuTent) == Tentacler.State.LINKED && ai.GetTentaclerDistance(neuTent) / seedDist > ai.GetSeed(ai.GetTargetCell(neuTent)) + 2)
                    {
                        ai.CutDistance(neuTent, seedDist);
                    }
                    else
                    {
                        ai.SetReturn(neuTent);
                    }
                }
            }
            if (thisAttackTent.Count > 0)
            {
                foreach (Tentacler attTent in thisAttackTent)
                {
                    // An attack tentacler is kept and trimmed only if it is linked, the target's
                    // GetTotalSeed exceeds its GetSeed by more than 5, and the link is over 10
                    // seed units. Every other attack tentacler is returned.
                    if (ai.GetTentaclerState(attTent) == Tentacler.State.LINKED && ai.GetTotalSeed(ai.GetTargetCell(attTent)) > ai.GetSeed(ai.GetTargetCell(attTent)) + 5 && ai.GetTentaclerDistance(attTent) / seedDist > 10f)
                    {
                        ai.CutDistance(attTent, seedDist);
                    }
                    else
                    {
                        ai.SetReturn(attTent);
                    }
                }
            }
            if (freeTent != null && 0 < notFattyAttCells.Count)
            {
                // In this mode, a free tentacler goes only to the first non-FATTY attacker.
                ai.SetTarget(thisCell, notFattyAttCells[0]);
            }
        }

        // 레벨이 10이거나 그 이상 OR 공격 중인 청소년 부대가 없음
        else
        {
            // Pulls back the first supply target only when its risk is more than 2 below this
            // cell's risk, for example 1 against 3.5.
            if (thisSupplyTent.Count > 0 && ai.GetRisk(supplyToCells[0]) + 2 < ai.GetRisk(thisCell))
            {
                ai.SetReturn(ai.GetTentacler(thisCell, supplyToCells[0]));
            }
            if (0 < thisAttackTent.Count)
            {
                foreach (Tentacler attTent in thisAttackTent)
                {
                    if (ai.GetTentaclerState(attTent) == Tentacler.State.LINKED)
                    {
                        // 타겟이 강하고 다음 셀까지 도달 가능?
                        if (ai.GetTotalSeed(ai.GetTargetCell(attTent)) > ai.GetSeed(ai.GetTargetCell(attTent)) + 5 && ai.GetTentaclerDistance(attTent) / seedDist > ai.GetSeed(ai.GetTargetCell(attTent)) + 1)
                        {
                            // Cuts by one seedDist when the target's total seed exceeds its seed
                            // by more than 5 and the link is longer than the target's seed plus 1.
                            // For example, length 6 at seedDist 0.5 is 12 units, above seed 10 +
                            // 1.
                            ai.CutDistance(attTent, seedDist);
                            GameObject.FindGameObjectWithTag("Mission").GetComponent<Mission>().EnemyCut(ai.GetTargetCell(attTent));
                        }
                        // 타겟이 강함
                        else if (ai.GetTentaclerDistance(attTent) / seedDist > 15f && ai.GetRisk(ai.GetTargetCell(attTent)) > 1)
                        {
                            // A link over 15 seed units to a target whose risk is above 1 is also
                            // trimmed and reported.
                            ai.CutDistance(attTent, seedDist);
                            GameObject.FindGameObjectWithTag("Mission").GetComponent<Mission>().EnemyCut(ai.GetTargetCell(attTent));
                        }
                    }
                }
            }
            if (0 < thisNeuTent.Count)
            {
                foreach (Tentacler neuTent in thisNeuTent)
                {
                    if (ai.GetTentaclerState(neuTent) == Tentacler.State.LINKED && ai.GetTentaclerDistance(neuTent) / seedDist > ai.GetSeed(ai.GetTargetCell(neuTent)) + 2)
                    {
                        // Uses the same neutral trim rule as the defensive mode, but untrimmed
                        // links are left in place here.
                        ai.CutDistance(neuTent, seedDist);
                    }
                }
            }

            if (freeTent != null)
            {
                // The first three risk-ordered enemies are tried in turn. Each must have a total
                // seed more than 10 above its seed and lie more than its seed plus 2 away in seed
                // units. For example, distance 8 at seedDist 0.5 is 16 units, above 12 + 2.
                if (0 < enemyCells.Count && ai.GetTotalSeed(enemyCells[0]) > ai.GetSeed(enemyCells[0]) + 10 && ai.GetDistance(thisCell, enemyCells[0]) / seedDist > ai.GetSeed(enemyCells[0]) + 2)
                {
                    ai.SetTarget(thisCell, enemyCells[0]);
                }
                else if (1 < enemyCells.Count && ai.GetTotalSeed(enemyCells[1]) > ai.GetSeed(enemyCells[1]) + 10 && ai.GetDistance(thisCell, enemyCells[1]) / seedDist > ai.GetSeed(enemyCells[1]) + 2)
                {
                    ai.SetTarget(thisCell, enemyCells[1]);
                }
                else if (2 < enemyCells.Count && ai.GetTotalSeed(enemyCells[2]) > ai.GetSeed(enemyCells[2]) + 10 && ai.GetDistance(thisCell, enemyCells[2]) / seedDist > ai.GetSeed(enemyCells[2]) + 2)
                {
                    ai.SetTarget(thisCell, enemyCells[2]);
                }
                else if (0 < notFattyAttCells.Count)
                {
                    // Falls back to the first attacker in reach.
                    ai.SetTarget(thisCell, notFattyAttCells[0]);
                }
                else if (0 < neuCells.Count && ai.GetDistance(thisCell, neuCells[0]) / seedDist < 15)
                {
                    // Picks a neutral cell only if it lies under 15 seed units away.
                    ai.SetTarget(thisCell, neuCells[0]);
                }
                else if (0 < allyCells.Count && ai.GetRisk(allyCells[0]) > 1 && ai.GetRisk(allyCells[0]) - 1 > ai.GetRisk(thisCell) && ai.GetDistance(thisCell, allyCells[0]) / seedDist < 15)
                {
                    // Reinforces an ally whose risk is above 1 and more than 1 above this cell's,
                    // within 15 seed units.
                    ai.SetTarget(thisCell, allyCells[0]);
                }
                else if ((0 < enemyCells.Count && ai.GetRisk(enemyCells[0]) > ai.GetRisk(thisCell) && ai.GetDistance(thisCell, enemyCells[0]) / seedDist < 20))

                {
                    // Targets an enemy riskier than this cell within 20 seed units.
                    ai.SetTarget(thisCell, enemyCells[0]);
                }
                else if (0 < neuCells.Count)
                {
                    // The last resorts are any neutral, then any enemy, then an ally riskier than
                    // this cell within 20 units.
                    ai.SetTarget(thisCell, neuCells[0]);
                }
                else if (freeTent != null && 0 < enemyCells.Count)
                {
                    ai.SetTarget(thisCell, enemyCells[0]);
                }
                else if (0 < allyCells.Count && ai.GetRisk(allyCells[0]) > ai.GetRisk(thisCell) && ai.GetDistance(thisCell, allyCells[0]) / seedDist < 20)
                {
                    ai.SetTarget(thisCell, allyCells[0]);
                }
            }
        }
    }
}
