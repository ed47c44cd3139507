using System;

/// <summary>
/// Enemy strength by floor. Health rises with
/// the floor and 3% more on each floor, attack by the same 3% from the enemy's table value; a
/// floor that is a multiple of 10 holds a boss with five times the health, of 100 a big boss with
/// ten times.
/// </summary>
public static class CommonDefine {

	const double GROWTH = 1.03;

	/// <summary>
	/// stage is the number of floors cleared, so the enemy stands on floor stage + 1.
	/// </summary>
	public static long CalculationEnemyHealthPoint(int stage)
	{
		int floor = stage + 1;
		double hp = 20.0 * floor * Math.Pow(GROWTH, stage);
		if (floor % 100 == 0)
		{
			hp *= 10;
		}
		else if (floor % 10 == 0)
		{
			hp *= 5;
		}
		return (long)hp;
	}

	/// <summary>
	/// The ranking battle counts its enemies in totalPositioning, and every 10th is its boss, so
	/// that count stands for the floor.
	/// </summary>
	public static long CalculationEnemyHealthPointForRanking()
	{
		return CalculationEnemyHealthPoint(UIPanelRankingMain.Instance.totalPositioning - 1);
	}

	public static long CalculationEnemyAttackPoint(GEnemy enemy)
	{
		return GetAttackPoint(enemy, GameDefine.Define._stage.Int);
	}

	public static long CalculationEnemyAttackPointForRanking(GEnemy enemy)
	{
		return GetAttackPoint(enemy, UIPanelRankingMain.Instance.totalPositioning - 1);
	}

	static long GetAttackPoint(GEnemy enemy, int stage)
	{
		int attPoint = StaticData.EnemyData.Instance.GetArrEnemy[enemy.Idnr].attPoint;
		return (long)(attPoint * Math.Pow(GROWTH, stage));
	}
}
