/*
 * Wraps a plain Action as IAction so LoginViewModel can trigger the step that follows login. An
 * action given as null makes Execute throw.
 */
using System;
using Base.Interfaces;

namespace Aplicativo.Login.ViewModels
{
    public class LoginAction : IAction
    {
        Action LogarAction { get; set; }

        public LoginAction(Action executeCommand)
        {
            LogarAction = executeCommand;
        }
        
        public void Execute()
        {
            LogarAction.Invoke();
        }
    }
}
