/*
 * Issues one cell's tentacler orders, putting idle allies ahead of attackers and enemy cells. It
 * gathers the same CellAI lists as AI_Nuclia_01, then branches on attackers against incoming
 * supply and on seed bands. Several actions share one else-if chain: in the bands up to 60 seeds a
 * supply return made on a call rules out any target, and in the defensive band above 60 the
 * presence of attack-only tentaclers rules out targeting. In the attacking band above 60 two
 * SetTarget calls can happen on one call.
 */
using UnityEngine;
using System.Collections.Generic;

public class AI_Nuclia_02 : IAIBase
{
	public AI_Nuclia_02 ()
	{
	}

	public void GoAI(CellBase thisCell, CellAI ai) {
		int seed = ai.GetSeed(thisCell); //種の数
		float seedDistance = ai.GetSeedDistance (thisCell); //一つの種の根と根を隔てる距離
		// With seed 8 and seedDistance 2 the reach is (8 - 5) * 2 = 6.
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
		// FATTY attackers are dropped only from this copy, so the subtraction into freeEnemy below
		// still removes them.
		List<CellBase> toEnemyNotFatty = ai.FilterExceptTribe(toEnemy, CellBase.Tribe.FATTY); //他プレイヤー捨て置き型以外を取り出す
		ai.SortDistance (thisCell, toEnemyNotFatty); //距離順に並び換え(近い順)

		List<CellBase> freeEnemy = ai.Difference (ai.GetAllEnemyCells (thisCell), allTarget); //だれかがいるのもいないのも
		freeEnemy = ai.Difference (freeEnemy, toEnemy); //今再帰している敵は除く
		freeEnemy = ai.FilterReachable (thisCell, freeEnemy, maxRange); //届く範囲に抽出
		ai.SortRisk (freeEnemy, true); //危険度順に並び換え(危険順)

		List<CellBase> free = ai.Difference (ai.GetAllNeuCells (), allTarget); //中立地帯
		free = ai.FilterReachable (thisCell, free, maxRange); //届く範囲に抽出
		ai.SortDistance (thisCell, free); //距離順に並び換え(近い順)

		List<CellBase> allSupplier = ai.TentaclersToCells (allTargetSupplyTo); //持ってきてもらう、補給
		List<CellBase> safe = ai.Difference (ai.GetAllAlly (thisCell), allTarget); //待機中の目的のない自陣
		safe = ai.Difference (safe, allSupplier); //補給先は除く
		// At 10 seeds or fewer this reach is zero or negative; seed 8 and seedDistance 2 give -4.
		safe = ai.FilterReachable (thisCell, safe, (seed - 10) * seedDistance); //届く範囲に抽出
		ai.SortDistance (thisCell, safe); //距離順に並び換え(近い順)

		// Null means nothing can be sent; every SetTarget below checks it.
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
				// Returning the first supply tentacler, when its target's risk is under -1.5, ends
				// the chain, so no target is set on that call.
				if (allSupply.Count > 0 && ai.GetRisk(riskSupplyTarget[0]) < - 1.5f) {
					ai.SetReturn(ai.GetTentacler(thisCell, riskSupplyTarget[0]));
				} else if (available != null && safe.Count > 0 && ai.GetRisk(safe[0]) > 0.5f) {
					ai.SetTarget (thisCell, safe[0]);
				} else if (available != null && toEnemyNotFatty.Count > 0) {
					ai.SetTarget (thisCell, toEnemyNotFatty[0]);
				} else if (available != null && freeEnemy.Count > 0) {
					ai.SetTarget (thisCell, freeEnemy [0]);
				}
			} else if (seed > 60) { //60超 序盤
				if (allSupply.Count > 0 && ai.GetRisk(riskSupplyTarget[0]) < - 2f) {
					ai.SetReturn(ai.GetTentacler(thisCell, riskSupplyTarget[0]));
				}

				// While attack-only tentaclers exist this loop replaces every target choice
				// chained after it, even when none qualifies for a trim. Example: distance 9,
				// seedDistance 1 and a target with 3 seeds give 3 < 14, so CutDistance gets 9 - 5
				// = 4.
				if (allOnlyAttack.Count > 0) { //餓死寸前：攻撃以外を余裕で触手を切る
					foreach (Tentacler one in allOnlyAttack) {
						if (ai.GetTentaclerState(one) == Tentacler.State.LINKED
							&& ai.GetSeed(ai.GetTargetCell(one)) < ai.GetTentaclerDistance(one) / seedDistance + 5
						) {
							ai.CutDistance (one, ai.GetTentaclerDistance(one)-(ai.GetSeed(ai.GetTargetCell(one))+2)*seedDistance);
							// The Mission report needs an active object tagged Mission with that
							// component; it runs only in this defensive band.
							GameObject.FindGameObjectWithTag("Mission").GetComponent<Mission>().EnemyCut(ai.GetTargetCell(one));
						}
					}
				} else if (available != null && safe.Count > 0 && ai.GetRisk(safe[0]) > 0f) {
					ai.SetTarget (thisCell, safe[0]);
				} else if (available != null && toEnemyNotFatty.Count > 0) {
					ai.SetTarget (thisCell, toEnemyNotFatty[0]);
				} else if (available != null && freeEnemy.Count > 0) {
					ai.SetTarget (thisCell, freeEnemy [0]);
				}
			}
		} else if (allTargetAttackTo.Count > allTargetSupplyTo.Count) { //攻
			if (seed < 1) { //ワープ時 全部帰還
				ai.SetReturn(allTentaclers);
			} else if (seed > 1 && seed <= 5) { //落下時 攻撃しない
				// Both lists go back together if either is non-empty; attack-only ones return only
				// when neither is.
				if (allSupply.Count > 0 || toNeutral.Count > 0) {
					ai.SetReturn(allSupply);
					ai.SetReturn(toNeutral);
				} else if (allOnlyAttack.Count > 0 ) {
					ai.SetReturn(allOnlyAttack);
				}
			} else if (seed > 5 && seed <= 60) { //初動から生き残り
				// Here the return bar is -1, and a return again blocks targeting for the call.
				if (allSupply.Count > 0 && ai.GetRisk(riskSupplyTarget[0]) < - 1f) {
					ai.SetReturn(ai.GetTentacler(thisCell, riskSupplyTarget[0]));
				} else if (available != null && safe.Count > 0 && ai.GetRisk(safe[0]) > 0.8) {
					ai.SetTarget (thisCell, safe[0]);
				} else if (available != null && toEnemyNotFatty.Count > 0) {
					ai.SetTarget (thisCell, toEnemyNotFatty[0]);
				} else if (available != null && freeEnemy.Count > 0) {
					ai.SetTarget (thisCell, freeEnemy [0]);
				}
			} else if (seed > 60) { //60超 序盤
				if (allSupply.Count > 0 && ai.GetRisk(riskSupplyTarget[0]) < - 1.5f) {
					ai.SetReturn(ai.GetTentacler(thisCell, riskSupplyTarget[0]));
				}

				// Trims here go unreported and, when attack-only tentaclers exist, skip only the
				// idle-ally option.
				if (allOnlyAttack.Count > 0) { //餓死寸前：攻撃以外を余裕で触手を切る
					foreach (Tentacler one in allOnlyAttack) {
						if (ai.GetTentaclerState(one) == Tentacler.State.LINKED
							&& ai.GetSeed(ai.GetTargetCell(one)) < ai.GetTentaclerDistance(one) / seedDistance + 5
						) {
							ai.CutDistance (one, ai.GetTentaclerDistance(one)-(ai.GetSeed(ai.GetTargetCell(one))+2)*seedDistance);
						}
					}
				} else if (available != null && safe.Count > 0 && ai.GetRisk(safe[0]) > 0.5f) {
					ai.SetTarget (thisCell, safe[0]);
				}

				// This chain stands apart from the one above, so it runs after a trim pass or an
				// idle-ally target, and can then issue a second SetTarget.
				if (available != null && toEnemyNotFatty.Count > 0) {
					ai.SetTarget (thisCell, toEnemyNotFatty[0]);
				} else if (available != null && freeEnemy.Count > 0) {
					ai.SetTarget (thisCell, freeEnemy [0]);
				}
			}
		}
	}
}
