/*
 * Fills the first Text found on this object or its children with the dictionary string for
 * m_TextDefinition, on Awake and on each enable, also in edit mode.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[ExecuteInEditMode]
public class TextDefinitionUITextController : UIBehaviour
{
    [SerializeField]
    public TextDefinition m_TextDefinition;
    private Text m_Text;

    protected override void Awake()
    {
        base.Awake();
        UpdateText();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        UpdateText();
    }

    void GetText()
    {
        if (m_Text == null)
        {
            // Looks up the Text once and caches it for later UpdateText calls.
            m_Text = GetComponentsInChildren<Text>()[0];
        }
    }

    public void UpdateText()
    {
        GetText();

        string masterText = TextDictionary.GetText(m_TextDefinition);

        m_Text.text = masterText;
    }
}
