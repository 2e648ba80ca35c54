/*
 * Decides the next orders for one cell's tentaclers, preferring neutral ground once incoming
 * attackers are dealt with. It builds the same CellAI lists as AI_Mivolia_01: FATTY attackers are
 * left out of the attackers it answers, and every in-range attacker is removed from the enemy
 * candidates. The defend-or-attack split and seed bands then choose returns, trims of linked
 * attack tentaclers above 60 seeds, and at most one target per call, ordered attacker, neutral
 * cell, idle ally, enemy cell.
 */
using UnityEngine;
using System.Collections.Generic;

public class AI_Nuclia_01 : IAIBase
{
	public AI_Nuclia_01 ()
	{
	}

	public void GoAI(CellBase thisCell, CellAI ai) {
		int seed = ai.GetSeed(thisCell); //種の数
		float seedDistance = ai.GetSeedDistance (thisCell); //一つの種の根と根を隔てる距離
		// Five seeds are held back: seed 12 and seedDistance 1.5 give (12 - 5) * 1.5 = 10.5.
		float maxRange = (seed - 5) * seedDistance; //今の種の数で作れる最大距離

		//状況確認
		List<CellBase> allTarget = ai.GetAllTargets (thisCell); //自陣で任務をしているセルたち
		List<Tentacler> allTargetTo = ai.GetAllTargetTo (thisCell); //自陣に向かっているものたち

		List<Tentacler> allTargetAttackTo = ai.FilterAttack(allTargetTo); //自陣に攻めてくるものたち
		List<Tentacler> allTargetSupplyTo = ai.FilterSupply(allTargetTo); //自陣を通り過ぎる補給

		List<Tentacler> allTentaclers = ai.GetAllTentaclers (thisCell); //自陣の上陸部隊すべて
		List<Tentacler> allSupply = ai.FilterSupply(allTentaclers); //補給
		List<Tentacler> toNeutral = ai.FilterTargetTribe(allTentaclers, CellBase.Tribe.NEUTRALITY); //自動対応
		List<Tentacler> allOnlyAttack = ai.FilterOnlyAttack(allTentaclers); //攻撃専用上陸部隊
		List<CellBase> riskSupplyTarget = ai.TentaclersToTargetCells (allSupply); //持ち帰りたい補給の目標地点
		ai.SortRisk (riskSupplyTarget, false); //危険度順に並び換え(安全順)


		List<Tentacler> onlyAttackTo = ai.FilterOnlyAttack (allTargetAttackTo); //攻撃目的で向かってくるもの
		List<CellBase> toEnemy = ai.TentaclersToCells (onlyAttackTo); //攻撃目的で向かってくるもののいるセル
		toEnemy = ai.FilterReachable (thisCell, toEnemy, maxRange); //届く距離のものに絞る
		// toEnemy keeps FATTY attackers so that the subtraction into freeEnemy below removes them
		// as well.
		List<CellBase> toEnemyNotFatty = ai.FilterExceptTribe(toEnemy, CellBase.Tribe.FATTY); //他プレイヤー捨て置き型以外を取り出す
		ai.SortDistance (thisCell, toEnemyNotFatty); //距離順に並び換え(近い順)

		List<CellBase> freeEnemy = ai.Difference (ai.GetAllEnemyCells (thisCell), allTarget); //だれかがいるのもいないのも
		// Cells already answered through toEnemyNotFatty, and in-range FATTY attackers, drop out
		// of freeEnemy here.
		freeEnemy = ai.Difference (freeEnemy, toEnemy); //今再帰している敵は除く
		freeEnemy = ai.FilterReachable (thisCell, freeEnemy, maxRange); //届く範囲に抽出
		ai.SortRisk (freeEnemy, true); //危険度順に並び換え(危険順)

		List<CellBase> free = ai.Difference (ai.GetAllNeuCells (), allTarget); //中立地帯
		free = ai.FilterReachable (thisCell, free, maxRange); //届く範囲に抽出
		ai.SortDistance (thisCell, free); //距離順に並び換え(近い順)

		List<CellBase> allSupplier = ai.TentaclersToCells (allTargetSupplyTo); //持ってきてもらう、補給
		List<CellBase> safe = ai.Difference (ai.GetAllAlly (thisCell), allTarget); //待機中の目的のない自陣
		safe = ai.Difference (safe, allSupplier); //補給先は除く
		// Idle allies must lie within (seed - 10) * seedDistance, which is 3 with seed 12 and
		// seedDistance 1.5, much closer than maxRange.
		safe = ai.FilterReachable (thisCell, safe, (seed - 10) * seedDistance); //届く範囲に抽出
		ai.SortDistance (thisCell, safe); //距離順に並び換え(近い順)

		// Null means no tentacler is free; every SetTarget below checks it first.
		Tentacler available = ai.GetAvailableTentacler (thisCell); //上陸部隊を準備

		if (allTargetAttackTo.Count <= allTargetSupplyTo.Count) { //防
			if (seed < 1) { //ワープ時 全部帰還
				ai.SetReturn (allTentaclers);
			} else if (seed > 1 && seed <= 5) { //落下時 攻撃しない
				if (allSupply.Count > 0) {
					ai.SetReturn (allSupply);
				} else if (toNeutral.Count > 0) {
					ai.SetReturn (toNeutral);
				}
			} else if (seed > 5 && seed <= 60) { //初動から生き残り
				// riskSupplyTarget is ordered by SortRisk(..., false); the tentacler to its first
				// cell is returned only if that cell's risk is below -1.5.
				if (allSupply.Count > 0 && ai.GetRisk(riskSupplyTarget[0]) < - 1.5f) {
					ai.SetReturn(ai.GetTentacler(thisCell, riskSupplyTarget[0]));
				}

				// Neutral cells come before idle allies here, the reverse of AI_Mivolia_01; enemy
				// cells stay last.
				if (available != null && toEnemyNotFatty.Count > 0) {
					ai.SetTarget (thisCell, toEnemyNotFatty[0]);
				} else if (available != null && free.Count > 0) {
					ai.SetTarget (thisCell, free [0]);
				} else if (available != null && safe.Count > 0 && ai.GetRisk(safe[0]) > 0.5f) {
					ai.SetTarget (thisCell, safe[0]);
				} else if (available != null && freeEnemy.Count > 0) {
					ai.SetTarget (thisCell, freeEnemy [0]);
				}
			} else if (seed > 60) { //60超 序盤
				if (allSupply.Count > 0 && ai.GetRisk(riskSupplyTarget[0]) < - 2f) {
					ai.SetReturn(ai.GetTentacler(thisCell, riskSupplyTarget[0]));
				}

				// Trims run only above 60 seeds. Example: distance 12, seedDistance 1.5 and a
				// target with 3 seeds give 3 < 12 / 1.5 + 5 = 13, so CutDistance receives 12 - (3
				// + 2) * 1.5 = 4.5.
				if (allOnlyAttack.Count > 0) { //餓死寸前：攻撃以外を余裕で触手を切る
					foreach (Tentacler one in allOnlyAttack) {
						if (ai.GetTentaclerState(one) == Tentacler.State.LINKED
							&& ai.GetSeed(ai.GetTargetCell(one)) < ai.GetTentaclerDistance(one) / seedDistance + 5
						) {
							ai.CutDistance (one, ai.GetTentaclerDistance(one)-(ai.GetSeed(ai.GetTargetCell(one))+2)*seedDistance);
							// Each trim in the defensive branch is reported to the Mission
							// component on the object tagged Mission, which must be active in the
							// scene.
							GameObject.FindGameObjectWithTag("Mission").GetComponent<Mission>().EnemyCut(ai.GetTargetCell(one));
						}
					}
				}

				if (available != null && toEnemyNotFatty.Count > 0) {
					ai.SetTarget (thisCell, toEnemyNotFatty[0]);
				} else if (available != null && free.Count > 0) {
					ai.SetTarget (thisCell, free [0]);
				} else if (available != null && safe.Count > 0 && ai.GetRisk(safe[0]) > 0f) {
					ai.SetTarget (thisCell, safe[0]);
				} else if (available != null && freeEnemy.Count > 0) {
					ai.SetTarget (thisCell, freeEnemy [0]);
				}
			}
		} else if (allTargetAttackTo.Count > allTargetSupplyTo.Count) { //攻
			if (seed < 1) { //ワープ時 全部帰還
				ai.SetReturn(allTentaclers);
			} else if (seed > 1 && seed <= 5) { //落下時 攻撃しない
				// Both lists go back together if either has entries; attack-only tentaclers return
				// only when neither does.
				if (allSupply.Count > 0 || toNeutral.Count > 0) {
					ai.SetReturn(allSupply);
					ai.SetReturn(toNeutral);
				} else if (allOnlyAttack.Count > 0 ) {
					ai.SetReturn(allOnlyAttack);
				}
			} else if (seed > 5 && seed <= 60) { //初動から生き残り
				// Under attack the return bar loosens to -1, and to -1.5 above 60 seeds.
				if (allSupply.Count > 0 && ai.GetRisk(riskSupplyTarget[0]) < - 1f) {
					ai.SetReturn(ai.GetTentacler(thisCell, riskSupplyTarget[0]));
				}

				if (available != null && toEnemyNotFatty.Count > 0) {
					ai.SetTarget (thisCell, toEnemyNotFatty[0]);
				} else if (available != null && free.Count > 0) {
					ai.SetTarget (thisCell, free [0]);
				} else if (available != null && safe.Count > 0 && ai.GetRisk(safe[0]) > 0.8) {
					ai.SetTarget (thisCell, safe[0]);
				} else if (available != null && freeEnemy.Count > 0) {
					ai.SetTarget (thisCell, freeEnemy [0]);
				}
			} else if (seed > 60) { //60超 序盤
				if (allSupply.Count > 0 && ai.GetRisk(riskSupplyTarget[0]) < - 1.5f) {
					ai.SetReturn(ai.GetTentacler(thisCell, riskSupplyTarget[0]));
				}

				if (allOnlyAttack.Count > 0) { //餓死寸前：攻撃以外を余裕で触手を切る
					foreach (Tentacler one in allOnlyAttack) {
						if (ai.GetTentaclerState(one) == Tentacler.State.LINKED
							&& ai.GetSeed(ai.GetTargetCell(one)) < ai.GetTentaclerDistance(one) / seedDistance + 5
						) {
							// Trims here are not reported to Mission.
							ai.CutDistance (one, ai.GetTentaclerDistance(one)-(ai.GetSeed(ai.GetTargetCell(one))+2)*seedDistance);
						}
					}
				}

				if (available != null && toEnemyNotFatty.Count > 0) {
					ai.SetTarget (thisCell, toEnemyNotFatty[0]);
				} else if (available != null && free.Count > 0) {
					ai.SetTarget (thisCell, free [0]);
				} else if (available != null && safe.Count > 0 && ai.GetRisk(safe[0]) > 0.5f) {
					ai.SetTarget (thisCell, safe[0]);
				} else if (available != null && freeEnemy.Count > 0) {
					ai.SetTarget (thisCell, freeEnemy [0]);
				}
			}
		}
	}
}
