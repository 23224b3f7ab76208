using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>What a player can see of the scene, as short named values.</summary>
public static class Status
{
	public static Dictionary<string, string> Read()
	{
		var s = new Dictionary<string, string> { ["scene"] = Application.loadedLevelName };
		if (HelixGame.Instance)
		{
			var g = HelixGame.Instance;
			s["started"] = g.isStarted.ToString();
			s["score"] = g.score.ToString();
			s["ball y"] = HelixBall.Instance.transform.position.y.ToString("F1");
			s["rings"] = g.tower.childCount.ToString();
			s["turn"] = g.rotateObject.eulerAngles.y.ToString("F0");
			s["immortal"] = HelixBall.Instance.isImmortal.ToString();
			s["paused"] = (Time.timeScale == 0).ToString();
			s["lost"] = g.losePanel.activeSelf.ToString();
			s["won"] = g.winPanel.activeSelf.ToString();
			return s;
		}
		if (!Game.I) return s;
		s["state"] = Game.I.menuState.ToString();
		s["mode"] = Game.I.mode.ToString();
		if (RewardedVideoController.Instance) s["currency"] = RewardedVideoController.Instance.currency.ToString();
		var seg = Segmenting.I;
		s["board"] = seg.def.activeSelf ? "def" : seg.mini.activeSelf ? "mini" : "none";
		var tiles = SequinsController.I.objs;
		s["side0"] = tiles.Count(t => t.GetComponent<Sequin>().sides[0].activeSelf) + "/" + tiles.Count;
		var grid = SelectGenerator.Instance.gridScript.gameObject;
		s["grid"] = grid.activeInHierarchy ? grid.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf) + " items" : "hidden";
		s["unlocked"] = SelectGenerator.Instance.levelItems.Count(i => i.lockItem.gameObject.activeSelf && i.lockItem.available).ToString();
		s["made"] = PlayerPrefs.GetInt("PresetCounter", -1) + 1 + "";
		if (GoogleMobileAds.Api.BannerView.last != null) s["banner"] = GoogleMobileAds.Api.BannerView.last.visible ? "shown" : "hidden";
		s["tilt"] = GameObject.Find("Tilt").transform.eulerAngles.x.ToString("F0");
		var panels = Engine.Objects.Where(o => o.activeInHierarchy
			&& (o.name.EndsWith("Panel") || o.name.EndsWith("Dialog") || o.name == "Menu" || o.name == "MainMenu"));
		s["showing"] = string.Join("+", panels.Select(p => p.name).OrderBy(n => n));
		return s;
	}
}
