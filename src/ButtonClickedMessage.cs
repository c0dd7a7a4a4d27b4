/*
 * Message holding the clicked component; the constructor stores the source before calling Publish.
 */
using UnityEngine;

public class ButtonClickedMessage : Message {

    Component _source;
    public ButtonClickedMessage(Component source) {
        _source = source;
        Publish();
    }
    public Component source
    {
        get { return _source; }
    }
}
