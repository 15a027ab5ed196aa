using System.Linq;
using Mimenia.SDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class DialogAndSoundTests
    {
        [Fact]
        public void ADialogWithInputData_ShowsTheField_AndHandsItsTextBack()
        {
            Game.NewStart();
            string typed = null;
            UIDialog dialog = UIDialog.Show(new UIDialog.Label("Name your farm"), new UIDialog.Input("Farm name", _text => typed = _text), new UIDialog.Button("OK"));
            UIDialogInput input = dialog.GetComponentInChildren<UIDialogInput>();
            Assert.True(input.gameObject.activeInHierarchy);
            Text placeholder = input.GetComponentsInChildren<Text>(true).First(_t => _t.name == "Placeholder");
            Assert.Equal("Farm name", placeholder.text);

            input.GetComponentInChildren<InputField>().text = "Green Hill";
            Assert.Equal("Green Hill", typed);
            Assert.Equal("Green Hill", input.InputData);
            Assert.False(placeholder.enabled);
        }
    }
}
