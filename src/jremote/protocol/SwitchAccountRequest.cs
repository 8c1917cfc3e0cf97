/*
 * Carries a user, account and password as one remote request; it is serialized by writing the
 * three strings in a fixed order and restored by reading them back in that same order.
 */
using System;
using com.jalrovex.framework.io;

namespace com.jalrovex.jremote.protocol {
public class SwitchAccountRequest : JRemoteRequest
{
    private String _user;
    private String _account;
    private String _password;

    public virtual String User {
        get { return _user; }
    }

    public virtual String Account {
        get { return _account; }
    }

    public virtual String Password {
        get { return _password; }
    }

    public override int Type() {
        return TYPE.SwitchAccountRequest;
    }

    public override int Version() {
        return 0;
    }

    /// <summary>
    /// Leaves all three fields null until readObject fills them.
    /// </summary>
    public SwitchAccountRequest() {
    }

    public SwitchAccountRequest(String user, String account, String password) {
        _user     = user;
        _account  = account;
        _password = password;
    }

    public override void writeObject(JalroVexObjectWriter writer, int version) {
        writer.writeObject(_user);
        writer.writeObject(_account);
        writer.writeObject(_password);
    }

    /// <summary>
    /// Reads in the order writeObject writes, so changing either order swaps the fields on the
    /// receiving side.
    /// </summary>
    public override void readObject(JalroVexObjectReader reader, int version) {
        _user     = (String) reader.readObject();
        _account  = (String) reader.readObject();
        _password = (String) reader.readObject();
    }
}
}
