/*
 * Drives real game windows and sound components after a fresh start. The tests cover a dialog
 * assembled from label, input and button parts, the level-up window listing raised maximums, and
 * sounds that stop earlier ones or fade out after their object is disabled. Each test reads
 * results back from the component tree or from a captured callback value.
 */
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class WindowAndSoundTests
    {
        [Fact]
        public void ADialogWithInputData_ShowsTheField_AndHandsItsTextBack()
        {
            Game.NewStart();
            string typed = null;
            // The Input part's callback stores the text in typed, so the test can see what the
            // dialog hands back.
            UIDialog dialog = UIDialog.Show(new UIDialog.Label("Name your farm"), new UIDialog.Input("Farm name", _text => typed = _text), new UIDialog.Button("OK"));
            UIDialogInput input = dialog.GetComponentInChildren<UIDialogInput>();
            Assert.True(input.gameObject.activeInHierarchy);
            Text placeholder = input.GetComponentsInChildren<Text>(true).First(_t => _t.name == "Placeholder");
            Assert.Equal("Farm name", placeholder.text);

            // Setting the InputField's text directly stands in for typing. The asserts below check
            // that the callback, InputData, the hidden placeholder and the shown text all follow
            // that one change.
            input.GetComponentInChildren<InputField>().text = "Green Hill";
            Assert.Equal("Green Hill", typed);
            Assert.Equal("Green Hill", input.InputData);
            Assert.False(placeholder.enabled);
            Assert.Equal("Green Hill", input.GetComponentsInChildren<Text>().First(_t => _t.name == "Text").text);
        }

        [Fact]
        public void ALevelThatRaisesAMaximum_ShowsItsPlusRowInTheLevelUpWindow()
        {
            Game.NewStart();
            Player.Current.LevelUp();
            var window = GUIManager.Instance.GetWindow<UILevelUpInterface>();
            // Each row joins the entry name with the cell's first Text, so an entry named Cottage
            // showing "+1" becomes "Cottage +1".
            var rows = window.GetComponentsInChildren<GUIList>().First(_l => _l.name == "newItemPanel").GetComponentsInChildren<ItemPrefab>()
                .Select(_cell => _cell.Entry.name + " " + _cell.GetComponentsInChildren<Text>().First().text);
            Assert.Contains("Cottage +1", rows);
            window.Close();
        }

        [Fact]
        public void ASoundWithOverlapStop_StopsTheEarlierOne_AndADisabledSoundFadesOut()
        {
            GameObject scene = Game.NewStart();
            GameObject door = Example.GameScene.Child(scene, "Door");
            SoundEventHandler handler = door.AddComponent<SoundEventHandler>();
            handler.playSound("click");
            AudioObject first = door.GetComponentInChildren<AudioObject>();
            Assert.True(first.IsPlaying());
            // Playing a second sound on the same handler must stop the first, and the Single
            // assert proves that just one AudioObject under the door is still playing.
            handler.playSound("clack");
            Assert.False(first.IsPlaying());
            Assert.Single(door.GetComponentsInChildren<AudioObject>(), _s => _s.IsPlaying());

            PlaySoundOnStart creak = door.AddComponent<PlaySoundOnStart>();
            creak.audioID = "creak";
            creak.StopOnDisable = true;
            creak.Play();
            // The creak is taken as the last AudioObject under the door.
            AudioObject sound = door.GetComponentsInChildren<AudioObject>().Last();
            door.SetActive(false);
            // Disabling the door detaches the sound from it, so the sound can keep playing on its
            // own while it fades.
            Assert.Null(sound.transform.parent);
            // The sound must still be playing after 0.5 s and must have stopped after a further
            // 0.6 s, 1.1 s in all, which bounds the fade between those times.
            EngineLoop.RunFrame(0.5f);
            Assert.True(sound.IsPlaying());
            EngineLoop.RunFrame(0.6f);
            Assert.False(sound.IsPlaying());
        }
    }
}
