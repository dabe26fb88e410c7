/*
 * Checks how sound components find and play their AudioSource under the object tagged
 * SoundManager, and how a fade moves volume over time. ExternalSoundLoader is tested against a
 * temporary data folder, which is deleted in the finally block even when an assertion fails.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SoundTests : TestBase
{
	static AudioSource Sample(Transform manager, string name)
	{
		var go = new GameObject(name);
		go.transform.parent = manager;
		return go.AddComponent<AudioSource>();
	}

	static ManagedSound Managed(string sample, bool play)
	{
		var ms = new GameObject("Menu").AddComponent<ManagedSound>();
		ms.SampleName = sample;
		ms.PlayAfterLoad = play;
		return ms;
	}

	[Fact]
	public void ManagedSoundPlaysSharedSampleAndFades()
	{
		var manager = new GameObject("Sounds") { tag = "SoundManager" }.AddComponent<SoundManager>();
		// Theme sits under Music, which sits under the manager, and the test expects the sample
		// name "music/Theme.ogg" to resolve to it. "Click" resolves to a direct child.
		var music = Sample(Sample(manager.transform, "Music").transform, "Theme");
		var click = Sample(manager.transform, "Click");
		var ms = Managed("music/Theme.ogg", true);
		var quiet = Managed("Click", false);
		// One frame lets both components find their sources, and lets the one with PlayAfterLoad
		// start playing.
		Engine.Step(1f / 60f);
		Assert.Same(music, ms.Audio);
		Assert.True(music.isPlaying);
		Assert.Same(click, quiet.Audio);
		Assert.False(click.isPlaying);

		// the fade starts a frame later and runs for its time from the volume found then
		music.volume = 0.8f;
		ms.StartCoroutine(ms.GetFadeCoroutine(1, false));
		Run(0.5f);
		// Run(0.5f) is 30 frames, and the fade starts one frame late, so it has run 29/60 s of 1
		// s. That leaves 0.8 × (1 − 29/60) ≈ 0.413.
		Assert.Equal(0.8f * (1 - 29f / 60), ms.Volume, 3);
		Run(1);
		Assert.Equal(0f, ms.Volume);
		music.volume = 0.8f;
		ms.StartCoroutine(ms.GetFadeCoroutine(1, true));
		Run(0.5f);
		Assert.Equal(0.8f * 29f / 60, ms.Volume, 3);
		Run(1);
		Assert.Equal(0.8f, ms.Volume);

		// A listener volume of zero is expected to read as paused, and restoring it to 1 clears
		// that.
		AudioListener.volume = 0;
		Assert.True(SoundManager.Instance.Pause);
		AudioListener.volume = 1;
		Assert.False(manager.Pause);
	}

	[Fact]
	public void ExternalSoundLoaderReadsDataSoundsOrThrows()
	{
		var dir = Directory.CreateTempSubdirectory().FullName;
		try
		{
			Application.dataPath = dir;
			Directory.CreateDirectory(Path.Combine(dir, "sounds"));
			// Only the file named after the GameObject, Wind, exists.
			File.WriteAllBytes(Path.Combine(dir, "sounds", "Wind.ogg"), new byte[] { 1, 2, 3 });
			var wind = new GameObject("Wind").AddComponent<ExternalSoundLoader>().audio;
			Engine.Step(1f / 60f);
			Assert.Equal("Wind", wind.clip.name);

			new GameObject("Waves").AddComponent<ExternalSoundLoader>();
			// The Waves object has no matching file, so the next frame is expected to throw with
			// the name in the message.
			Assert.Contains("Waves", Assert.Throws<Exception>(() => Engine.Step(1f / 60f)).Message);
		}
		finally { Directory.Delete(dir, true); }
	}
}
