/*
 * Checks the user-interface components in a built scene. The checks cover saved volume settings,
 * sliding panels that close one another, the debug panel's delayed opening, layout sizes, marker
 * and header sprites, and the announcement, interrupt and capture sub-views. Timed behaviour is
 * advanced with FrameDriver.Run for a number of seconds rather than waiting in real time. The
 * sub-view test builds its own views on a bare GameObject and shares one call counter across them.
 * Each step asserts the running total, so the count proves that each callback fired exactly once.
 */
using System.Collections.Generic;
using SpyTrackdown.Models;
using SpyTrackdown.View;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace SpyTrackdown.Tests
{
    public class InterfaceTests
    {
        /// <summary>
        /// The global:: prefix selects the game's own Slider panel type rather than
        /// UnityEngine.UI.Slider, which the imported namespace would otherwise supply.
        /// </summary>
        static global::Slider Panel(string name)
        {
            return GameObject.Find(name).GetComponent<global::Slider>();
        }

        [Fact]
        public void VolumesAreSavedAndAppliedToTheMixerOnTheNextStart()
        {
            Game.Start();
            Assert.Null(MainScene.Slide("Music", -20));
            Assert.Null(MainScene.Slide("Voice", -5));

            // The second Start builds the scene again, so the mixer and sliders must be filled
            // from the saved settings. Game's static constructor points XDG_CONFIG_HOME at a fresh
            // temporary folder, so nothing saved comes from outside the test run.
            Game.Start();
            OptionManager options = Object.FindObjectOfType<OptionManager>();
            float music;
            Assert.True(options.masterMixer.GetFloat("musicVolume", out music));
            Assert.Equal(-20f, music);
            Assert.Equal(-20f, options.musicSlider.value);
            Assert.Equal(-5f, options.voiceSlider.value);
        }

        [Fact]
        public void TheSlidingPanelsCloseEachOther()
        {
            Game.Start();
            TravelButtonPanel travel = Object.FindObjectOfType<TravelButtonPanel>();
            Image dim = GameObject.Find("Options Background").GetComponent<Image>();
            Game.Click("Travel");
            Assert.True(travel.panel.activeSelf);

            // Opening the input panel closes the travel panel, both its object and its animator
            // state.
            Game.Click("Input Panel");
            Assert.Equal(global::Slider.SliderState.OPENED, Panel("Input Panel").state);
            Assert.False(travel.panel.activeSelf);
            Assert.True(travel.anim.GetCurrentAnimatorStateInfo(0).IsName("Closed"));

            global::Slider options = Panel("Options Window");
            int opened = 0;
            // The counter proves the open event fires exactly once per click.
            options.OnSliderOpen += () => opened++;
            Game.Click("Options Window");
            Assert.Equal(1, opened);
            Assert.Equal(global::Slider.SliderState.OPENED, options.state);
            Assert.Equal(options.onScreenPos, ((RectTransform)options.transform).anchoredPosition);
            Assert.Equal(global::Slider.SliderState.CLOSED, Panel("Input Panel").state);
            // The options window turns on the dim background and closes the input panel.
            Assert.True(dim.enabled);

            Game.Click("Options Window");
            Assert.Equal(global::Slider.SliderState.CLOSED, options.state);
            Assert.Equal(options.offScreenPos, ((RectTransform)options.transform).anchoredPosition);
            Assert.False(dim.enabled);
        }

        [Fact]
        public void TheDebugPanelAddsLinesAndOpensAfterItsWait()
        {
            Game.Start();
            DebugPanel panel = DebugPanel.instance;
            panel.Clear();
            panel.AddLine("one");
            panel.AddLine("two");
            // Each AddLine prefixes a newline, so two lines after Clear give "\none\ntwo".
            Assert.Equal("\none\ntwo", panel.text.text);

            panel.StartCoroutine(panel.WaitThenOpen());
            // The panel is still closed after 6.5 seconds but has begun opening by 7.5, so the
            // wait falls between the two.
            FrameDriver.Run(6.5f);
            Assert.Equal(global::Slider.SliderState.CLOSED, panel.slider.state);
            FrameDriver.Run(1f);
            Assert.NotEqual(global::Slider.SliderState.CLOSED, panel.slider.state);
        }

        [Fact]
        public void TheLayoutComponentsFitTheScreenAndCamera()
        {
            MasterController master = Game.Start();
            // Vectors are compared as formatted strings, so tiny float differences do not fail the
            // check.
            Assert.Equal(new Vector3(6, 6, 1).ToString(), GameObject.Find("Map Frame").transform.localScale.ToString());
            Assert.Equal(new Vector3(1920, 1080, 1).ToString(), GameObject.Find("Map").transform.localScale.ToString());
            Assert.Equal(10f, GameObject.Find("Map Mask").GetComponent<SpriteMask>().size.y);
            // The mask width follows the 1920 by 1080 aspect: 10 × 1920 / 1080 ≈ 17.778, checked
            // to 3 decimals.
            Assert.Equal(10f * 1920 / 1080, GameObject.Find("Map Mask").GetComponent<SpriteMask>().size.x, 3);
            Assert.Equal(-192f, ((RectTransform)GameObject.Find("Input Screen").transform).sizeDelta.x, 3);
            Assert.Same(Camera.main, Object.FindObjectOfType<Canvas>().worldCamera);

            PropertySetter setter = Object.FindObjectOfType<PropertySetter>();
            setter.position = new Vector4(1, 2, 3, 4);
            // The material only picks up the new position after a frame, so one step is needed
            // before reading _InputPosition.
            FrameDriver.Step();
            Assert.Equal(3f, setter.image.material.GetVector("_InputPosition").z);

            PlayerHeader header = Object.FindObjectOfType<PlayerHeader>();
            // players[2] is Green, so the header switches to Green's sprite.
            header.SetToPlayer(master.players[2]);
            Assert.Equal("Green Agent", header.headerImage.sprite.name);

            AgentButton agent = GameObject.Find("Agent").GetComponent<AgentButton>();
            Assert.Equal(0.5f, agent.image.color.a);
            agent.onSprite = Resources.Load<Sprite>("On");
            agent.offSprite = Resources.Load<Sprite>("Off");
            agent.SetOn(true);
            Assert.Equal("On", agent.image.sprite.name);
            agent.SetOn(false);
            Assert.Equal("Off", agent.image.sprite.name);

            // Two codes finish the turn and Continue moves past the map announcement, so the
            // private-message reveal mask is on screen.
            Game.Code("OOOO");
            Game.Code("OOOO");
            Game.Click("Continue");
            Assert.Same(GameObject.Find("Message").transform, GameObject.Find("Reveal Mask").GetComponent<SpriteMask>().masked);
        }

        [Fact]
        public void TheOtherViewsShowTheirTextAndCallBack()
        {
            Game.Start();
            // The views are wired by hand on a bare object, so they run without the scene layout.
            GameObject go = new GameObject("Other Views");
            AnnouncementSubView announcement = go.AddComponent<AnnouncementSubView>();
            announcement.messageText = new GameObject("Message").AddComponent<TextMeshProUGUI>();
            announcement.confirmButtonText = new GameObject("Label").AddComponent<TextMeshProUGUI>();
            int calls = 0;
            // With two messages, the button reads Next until the last one, then Continue. The
            // callback runs only after the last message, making calls 1.
            announcement.Show(new List<Message> { new Message(() => "one"), new Message(() => "two") }, arg => calls++);
            Assert.Equal("one", announcement.messageText.text);
            Assert.Equal("Next", announcement.confirmButtonText.text);
            announcement.ShowNextMessage();
            Assert.Equal("two", announcement.messageText.text);
            Assert.Equal("Continue", announcement.confirmButtonText.text);
            announcement.ShowNextMessage();
            Assert.Equal(1, calls);

            InterruptSubView interrupt = go.AddComponent<InterruptSubView>();
            interrupt.messageText = announcement.messageText;
            interrupt.Show("Jump!", arg => calls++);
            Assert.Equal("Jump!", interrupt.messageText.text);
            interrupt.ConfirmButtonEvent();
            Assert.Equal(2, calls);

            MastermindCaptureSubView capture = go.AddComponent<MastermindCaptureSubView>();
            capture.title = new GameObject("Title").AddComponent<TextMeshProUGUI>();
            capture.body = new GameObject("Body").AddComponent<TextMeshProUGUI>();
            capture.sub = new GameObject("Sub").AddComponent<TextMeshProUGUI>();
            capture.buttonText = new GameObject("Button Text").AddComponent<TextMeshProUGUI>();
            capture.confirmButton = new GameObject("Confirm").AddComponent<Button>();
            capture.confirmButton.onClick.AddPersistentListener(capture.ConfirmButtonEvent);
            capture.checkingClip = Resources.Load<AudioClip>("checking");
            // A false capture check shows Checking at 0.6 seconds, then the Escaped result by 1.6.
            capture.Show(new System.Func<bool>(() => false), arg => calls++);
            FrameDriver.Run(0.6f);
            Assert.Equal("Mastermind capture", capture.title.text);
            Assert.Equal("Checking", capture.sub.text);
            FrameDriver.Run(1f);
            Assert.Equal("Escaped!", capture.title.text);
            Assert.Equal("The mastermind was not here. Red loses the next turn.", capture.sub.text);
            Assert.True(capture.confirmButton.gameObject.activeSelf);
            capture.ConfirmButtonEvent();
            Assert.Equal(3, calls);

            // A true check ends on Captured with a New game button.
            capture.Show(new System.Func<bool>(() => true), arg => calls++);
            FrameDriver.Run(1.5f);
            Assert.Equal("Captured!", capture.title.text);
            Assert.Equal("New game", capture.buttonText.text);

            Player[] players = MasterController.instance.players;
            // During the check, the confirm button is hidden and reads Continue. Invoking it
            // afterwards goes through the persistent listener to ConfirmButtonEvent. The unchanged
            // players array shows that Continue does not start a new game.
            capture.Show(new System.Func<bool>(() => false), arg => calls++);
            Assert.False(capture.confirmButton.gameObject.activeSelf);
            Assert.Equal("Continue", capture.buttonText.text);
            FrameDriver.Run(1.5f);
            capture.confirmButton.onClick.Invoke();
            Assert.Equal(4, calls);
            Assert.Same(players, MasterController.instance.players);
        }
    }
}
