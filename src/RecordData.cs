using System;
using UnityEngine;

[System.Serializable]
public class RecordData
{
	public string	str;				// последняя строка-сообщение получение тайного домика
	public int		ads;					// колличество показов рекламы
	public int		adl;					// колличество кликов по рекламе
	public long		data;					// текущее время COOPER
	public Money	la;						// последнее начисление игроку
	public Money	cc;						// цена одного Ледокола
	public Money	cs;						// цена одного Шагохода
	public int		in_delay;				// задержка перед возможностью показа межитеровой рекламы
	public int		rv_delay;				// задержека перед возможностью показа видео рекламы за награду
	public float	rv_cmin;				// минимальный шанс показа рекламы карту после завершеения уровня
	public float	rv_cmax;				// максимальный шанс показа видео рекламы за награду после завершения уровня
	public int[]	rv_chs; 				// количество уровней между показаами видео рекламы
	public int[]	adncs; 					// [60,35,5] - вероятности показа радварда, интерстишл, уварда 
	public int lrc;						// колличество подряд проиграных уровней до получения домика
	public int lrt;						// время для создания домика
	public int ctc;						// вероятность получения домика во время действия COPPER
	public int cts;						// вероятность получения домика во время действия SILVER
	public int ctg;						// вероятность получения домика во время действия GOLDEN
	public Money cc1;					// колличество COPPER при получении домика
	public Money cc2;					// колличество SILVER при получении домика
	public Money cc3;					// колличество GOLDEN при получении домика
	public int ht1;						// время блокировки события получения дом. COPPER
	public int ht2;						// время блокировки события получения дом. SILVER
	public int ht3;						// время блокировки события получения дом. GOLDEN
	public int hb1;						// минимальное время существования дом. COPPER
	public int hb2;						// минимальное время существования дом. SILVER
	public int hb3;						// минимальное время существования дом. GOLDEN
	public int ho1;						// максимальное время существования дом. COPPER
	public int ho2;						// максимальное время существования дом. SILVER
	public int ho3;						// максимальное время существования дом. GOLDEN
	public int	scnt;					// step count
	public int	scst;					// step price
	public Money pc1;					// колличество COPPER при получении из XP на нужном уровне
	public Money pc2;					// колличество SILVER при получении из XP на нужном уровне
	public Money pc3;					// колличество GOLDEN при получении из XP на нужном уровне
	public Money pc4;					// загадочное банки
	public Money pc5;					// загадочное банки
	public Money pc6;					// загадочное банки
	public Money pc7;					// загадочное банки
	public Money pc8;					// загадочное банки
	public Money pc9;					// загадочное банки

	new public string ToString()
	{
		// Printing the adncs array shows its type name, not its values.
		return "RecordData{str=" + str + ", rewarded_video_delay=" + rv_delay + ", rewarded_video_chance_min=" + rv_cmin + ", rewarded_video_chance_max=" + rv_cmax + ", step_extra_count=" + scnt + ", step_extra_cost=" + scst + ", adnet_chartboost_chance=" + adncs + "}";
	}
}
