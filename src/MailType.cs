/*
 * Mail kinds (p_mail.type), the server's k_mail.KMAIL_TYPE_* numbers: MSG is a GM's reply, which
 * MailDataMgr moves into the GM chat instead of the mail list.
 */
public enum MailType
{
    MSG = Game.k_mail.KMAIL_TYPE_GM_REPLY,
}
