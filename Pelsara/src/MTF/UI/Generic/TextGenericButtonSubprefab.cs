/*
 * Gives a TextGenericButton sub-prefab direct access to its label text.
 */
namespace Pelsara.MTF.UI.Generic
{
    public class TextGenericButtonSubprefab : GenericButtonSubprefab<TextGenericButton>
    {
        public string Text
        {
            get => Instance.Text;
            set
            {
                // The setter calls Instantiate before writing to Instance; the getter reads
                // Instance without that step.
                Instantiate();
                Instance.Text = value;
            }
        }
    }
}
