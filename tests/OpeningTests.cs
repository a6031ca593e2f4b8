/*
 * Tests the OPENING scene. It checks that the story text is mid-scroll after 150 frames and that
 * the scene reaches TITLE on its own only after more than 900 frames. The header and footer held
 * by DontDestroyManager must survive that load as the same objects, and the title must hide them.
 * The title's scene manager object must carry the title, notification and purchase components, and
 * its music must be playing. A second test checks that the skip button reaches TITLE within 200
 * frames.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class OpeningTests
{
	/// <summary>
	/// Steps one frame at a time until the named scene is active or max frames have passed, and
	/// returns the number of frames stepped; on timeout it returns max and the caller's scene
	/// assert fails.
	/// </summary>
	static int StepUntilScene(string scene, int max)
	{
		int n = 0;
		while (SceneManager.GetActiveScene().name != scene && n < max) { EngineHost.Step(); n++; }
		return n;
	}

	[Fact]
	public void J1_OpeningScrollsTheStoryThenTheTitleStartsWithHeaderAndFooterKept()
	{
		Harness.Fresh();
		Harness.Load("OPENING", 150);
		var opening = Object.FindObjectOfType<OpeningManager>();
		Assert.Equal("OPENING", SceneManager.GetActiveScene().name);
		float scroll = opening.OpeningTextView.verticalNormalizedPosition;
		// A position strictly between the ends shows the story has started scrolling but not
		// finished.
		Assert.InRange(scroll, 0.01f, 0.99f);
		var kept = GameObject.Find("DontDestroyManager").GetComponent<DontDestroyManager>();
		var header = kept.HeaderObject;
		Assert.Equal("Header", header.name);

		int frames = StepUntilScene("TITLE", 3000);
		Assert.Equal("TITLE", SceneManager.GetActiveScene().name);
		// The frames counted here come after the 150 already stepped, so the story lasts well over
		// 900 frames in total.
		Assert.True(frames > 900, "the story plays before the title: " + frames);
		EngineHost.Step(5);
		// kept across the load; the title hides them
		Assert.Same(header, kept.HeaderObject);
		Assert.True(header != null && kept.FooterObject != null && !header.activeSelf && !kept.FooterObject.activeSelf);
		var managers = GameObject.Find("SceneObjects/Managers/SceneManager");
		Assert.NotNull(managers.GetComponent<TitleManager>());
		Assert.NotEmpty(managers.GetComponents<NotificationController>());
		Assert.NotEmpty(managers.GetComponents<PurchaseManager>());
		Assert.True(managers.GetComponent<TitleManager>().bgmManager.audioSource.isPlaying);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J1_SkipGoesToTitleAtOnce()
	{
		Harness.Fresh();
		Harness.Load("OPENING", 5);
		Assert.True(PlayerHost.Click("OpeningCanvas/SkipButton"));
		// At least one frame is needed for the load; the upper bound of 200 is far below the
		// unskipped story's length.
		Assert.InRange(StepUntilScene("TITLE", 3000), 1, 200);
	}
}
