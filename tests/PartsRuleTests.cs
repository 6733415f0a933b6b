// Rules of the parts that run on their own objects: SoundController's source reuse, MusicController,
// and one slot reel.
using System.Linq;
using UnityEngine;
using Xunit;

public class PartsRuleTests
{
	static AudioClip Clip(string name)
	{
		AudioClip c = new AudioClip();
		c.name = name;
		c.length = 1f;
		return c;
	}

	static string[] Playing(AudioSource[] s)
	{
		return s.Select(a => a.isPlaying ? a.clip.name : "-").ToArray();
	}

	[Fact]
	public void SoundReusesItsSourcesInOrder()
	{
		Host.Reset();
		AudioManager am = new GameObject("audio").AddComponent<AudioManager>();
		am.m_SoundVolume = 0.4f;
		GameObject g = new GameObject("sound");
		for (int i = 0; i < 3; i++)
			g.AddComponent<AudioSource>();
		SoundController sc = g.AddComponent<SoundController>();
		sc.m_SoundArray = new[] { Clip("A"), Clip("B"), Clip("C"), Clip("D") };
		// Played from another script's Start, before this one's Start has run.
		sc.PlaySoundByName("A");
		Host.Frame();
		AudioSource[] s = g.GetComponents<AudioSource>();

		sc.PlaySoundByName("A");
		Assert.Equal(new[] { "A", "-", "-" }, Playing(s));
		sc.PlaySoundByName("nothing");
		sc.PlaySoundByName("B");
		sc.PlaySoundByName("C");
		Assert.Equal(new[] { "A", "B", "C" }, Playing(s));
		Assert.Equal(0.4f, s[2].volume);
		// All busy: the first source other than the one used last is taken.
		sc.PlaySoundByName("D");
		Assert.Equal(new[] { "D", "B", "C" }, Playing(s));
		sc.PlaySoundByName("A");
		Assert.Equal(new[] { "D", "A", "C" }, Playing(s));
		Host.Wait(1.1f);
		sc.PlaySoundByName("B");
		Assert.Equal(new[] { "B", "-", "-" }, Playing(s));
	}

	[Fact]
	public void SoundWithItsOnlySourceBusyDropsTheNewEffect()
	{
		Host.Reset();
		GameObject g = new GameObject("sound");
		AudioSource src = g.AddComponent<AudioSource>();
		SoundController sc = g.AddComponent<SoundController>();
		sc.m_SoundArray = new[] { Clip("A"), Clip("B") };
		Host.Frame();
		sc.PlaySoundByName("A");
		sc.PlaySoundByName("B");
		Assert.True(src.isPlaying);
		Assert.Equal("A", src.clip.name);
	}

	[Fact]
	public void MusicPlaysOneSourceAtATimeByOneBasedIndex()
	{
		Host.Reset();
		AudioManager am = new GameObject("audio").AddComponent<AudioManager>();
		am.m_MusicVolume = 0.5f;
		GameObject g = new GameObject("music");
		g.SetActive(false);
		AudioSource own = g.AddComponent<AudioSource>();
		own.clip = Clip("menu");
		MusicController mc = g.AddComponent<MusicController>();
		mc.m_audioSource = new AudioSource[2];
		for (int i = 0; i < 2; i++)
		{
			mc.m_audioSource[i] = new GameObject("m" + i).AddComponent<AudioSource>();
			mc.m_audioSource[i].clip = Clip("m" + i);
		}
		g.SetActive(true);
		Host.Frame();
		Assert.True(own.isPlaying);
		Assert.True(own.loop);
		Assert.Equal(0.5f, own.volume);
		mc.PlayMusicByIndex(2);
		Assert.False(own.isPlaying);
		Assert.False(mc.m_audioSource[0].isPlaying);
		Assert.True(mc.m_audioSource[1].isPlaying);
		mc.m_bNeedLoop = false;
		mc.PlayMusicByIndex(1);
		Assert.True(mc.m_audioSource[0].isPlaying && !mc.m_audioSource[0].loop);
		Assert.False(mc.m_audioSource[1].isPlaying);
		// Music turned off and on again plays on, not from the start: the 1 s clip ends on time.
		Host.Wait(0.6f);
		am.UpdateMusicVolume(0f);
		am.UpdateMusicVolume(1f);
		Host.Wait(0.6f);
		Assert.False(mc.m_audioSource[0].isPlaying);
		// Paused music stays paused when turned on, and plays again when the pause ends.
		mc.PlayMusicByIndex(1);
		am.SetPause(false);
		am.UpdateMusicVolume(0f);
		am.UpdateMusicVolume(1f);
		Assert.False(mc.m_audioSource[0].isPlaying);
		am.SetPause(true);
		Assert.True(mc.m_audioSource[0].isPlaying);
		// Without an AudioManager nothing plays.
		Object.Destroy(am.gameObject);
		Host.Frame();
		mc.m_audioSource[0].Stop();
		mc.PlayMusicByIndex(1);
		Assert.False(mc.m_audioSource[0].isPlaying);
	}

	// The reel reads its face from its height, one face every 84 below the top, wrapping a column
	// (504) once at or below the bottom; above the top it clamps to the first face.
	[Theory]
	[InlineData(-457f, SLOT_ITEM.DOUBLE_SOUL)]
	[InlineData(-700f, SLOT_ITEM.MONEY_SMALL)]
	[InlineData(100f, SLOT_ITEM.DASH)]
	public void ReelFaceByHeight(float y, SLOT_ITEM face)
	{
		Host.Reset();
		UI_Slot reel = new GameObject("reel").AddComponent<UI_Slot>();
		reel.transform.localPosition = new Vector3(0, y, 0);
		Assert.Equal(face, reel.GetSlotItem());
	}

	[Fact]
	public void ReelSpinsWithinAColumnAndStopsOnTheFace()
	{
		Host.Reset();
		UI_Slot reel = new GameObject("reel").AddComponent<UI_Slot>();
		reel.SetItemPos(SLOT_ITEM.DASH);
		reel.SpinFast();
		float lowest = SlotData.MIN_HEIGHT + SlotData.MAX_SPEED * Host.FrameTime;
		for (int i = 0; i < 90; i++)
		{
			Host.Frame();
			float y = reel.transform.localPosition.y;
			Assert.InRange(y, lowest - 0.01f, SlotData.MIN_HEIGHT + SlotData.HEIGHT_COLUME);
		}
		reel.StopAtItem(SLOT_ITEM.DOUBLE_COIN);
		Assert.Equal(SLOT_STATE.SLOW, reel.m_State);
		Host.Wait(reel.m_fSlowTime + 0.1f);
		Assert.Equal(SLOT_STATE.STAY, reel.m_State);
		Assert.Equal(SlotData.ITEM_POS[(int)SLOT_ITEM.DOUBLE_COIN], reel.transform.localPosition.y);
	}
}
