/*
 * Mail states (p_mail.state) and the change sent by m_mail_set_tos.type, the server's
 * k_mail.KMAIL_* numbers: a new mail, marking it read, and a mail whose items were fetched.
 */
public enum EM_MAIL_OPER
{
    MAIL_OPER_NEW = Game.k_mail.KMAIL_STATE_NONE,
    MAIL_OPER_READ = Game.k_mail.KMAIL_CHG_READ,
    MAIL_OPER_ASK_SEND = Game.k_mail.KMAIL_STATE_FETCH,
}
