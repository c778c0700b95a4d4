/*
 * Checks the game scene's frame-driven parts: the sound player's channels, loops, pausing and
 * volumes; volumes taken from the settings on load; and the clouds, the light and pooled
 * particles. Each test starts scene 1 with the tutorial off, steps frames and reads private state
 * through Harness.get where needed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using branoren;
using Xunit;

public class PartsTests
{
	[Fact]
	public void soundPlayerPlaysOnChannelsLoopsPausesAndSetsVolumes()
	{
		Harness.startGame();
		SoundPlayer sound = SoundPlayer.instance;
		for (int i = 0; i < 4; i++)
		{
			// While earlier plays are still sounding, each new play takes the next channel, from 0
			// to 3.
			Assert.Equal(i, sound.play("bonusHit"));
			Engine.Frames(1);
		}
		// After channel 0 is stopped, the next two plays return 0 and 1.
		Assert.True(sound.stop("bonusHit", 0));
		Assert.Equal(0, sound.play("bonusHit"));
		Assert.Equal(1, sound.play("bonusHit"));
		sound.play("drawerOpen", true);
		Engine.Frames(40);
		Assert.False(sound.isPlaying("bonusHit", 1));
		Assert.True(sound.isPlaying("drawerOpen"));
		AudioSource loop = sound.GetComponents<AudioSource>().First(s => s.clip.name == "drawerOpen");
		// pause keeps the playback time, and playing the loop again resumes from that time on
		// channel 0.
		Assert.True(sound.pause("drawerOpen"));
		float at = loop.time;
		Engine.Frames(5);
		Assert.False(sound.isPlaying("drawerOpen"));
		Assert.Equal(0, sound.play("drawerOpen", true));
		Assert.True(at > 0f && loop.time == at && loop.isPlaying);
		sound.setVolume("drawerOpen", 0.5f);
		// A sound's volume is its own value times the group volume of 0.35; setting the group
		// afterwards replaces it, giving 0.2.
		Assert.Equal(0.5f * 0.35f, sound.getVolume("drawerOpen"), 5);
		sound.setVolumeByGroup("sound", 0.2f);
		Assert.Equal(0.2f, sound.getVolume("drawerOpen"));
		Assert.Throws<UnityException>(() => sound.play("noSuchSound"));
	}

	[Fact]
	public void volumesFollowTheSettingsWhenTheGameLoads()
	{
		Harness.startGame();
		Assert.Equal(0.35f, SoundPlayer.instance.getVolumeByGroup("sound"));
		SettingManager.musicEnabled = false;
		SettingManager.soundEnabled = false;
		Application.LoadLevel(1);
		Engine.Frames(2);
		// With music and sound off, the theme still plays but at volume 0, and the sound group is
		// 0.
		Assert.True(SoundPlayer.instance.isPlaying("mainTheme"));
		Assert.Equal(0f, SoundPlayer.instance.getVolume("mainTheme"));
		Assert.Equal(0f, SoundPlayer.instance.getVolumeByGroup("sound"));
	}

	[Fact]
	public void cloudsDriftAndReturnLightFadesInAndFlickersParticlesReturnAfterASecond()
	{
		Harness.start(1);
		SettingManager.tutorialEnabled = false;
		CloudManager clouds = Harness.find<CloudManager>();
		ObjectPool.getInstance("Cloud_1").transform.parent = clouds.transform;
		ObjectPool.getInstance("Cloud_2").transform.parent = clouds.transform;
		Engine.Frames(1);
		Assert.Equal(6, clouds.transform.childCount);
		Light light = Harness.find<Light>();
		Assert.True(light.intensity < 0.05f);
		Transform cloud = clouds.transform.GetChild(0);
		Vector3 start = cloud.localPosition;
		bool[] lines = (bool[])Harness.get(clouds, "clouds");
		// The line index comes from the cloud's height: y = -11 gives 0 and y = -9 gives 1.
		int line = (int)(start.y + 11) / 2;
		ParticleManager.instance.play("CollisionParticle", new Vector3(1, 2, 3), Quaternion.identity);
		GameObject particle = Engine.sceneObjects.First(o => o.name == "CollisionParticle" && o.activeInHierarchy);
		Assert.True(particle.transform.position == new Vector3(1, 2, 3));
		Assert.True(particle.GetComponent<ParticleSystem>().isPlaying);
		List<float> intensities = new List<float>();
		for (int i = 0; i < 100; i++)
		{
			Engine.Frames(1);
			intensities.Add(light.intensity);
		}
		Assert.False(particle.activeSelf);
		// Within 100 frames the light rises above 1.5 and later falls below 0.5, and the particle
		// has been put back.
		Assert.True(intensities.Max() > 1.5f && intensities.Skip(50).Min() < 0.5f);
		Assert.True(cloud.localPosition.x > start.x && cloud.localPosition.y == start.y && lines[line]);
		// From x = 15.995, one frame is enough for the cloud to be hidden, put back under the pool
		// and have its line freed.
		cloud.localPosition = new Vector3(15.995f, start.y, 0);
		Engine.Frames(1);
		Assert.False(cloud.gameObject.activeSelf);
		Assert.Equal("objectPool", cloud.parent.name);
		Assert.False(lines[line]);
	}

}
