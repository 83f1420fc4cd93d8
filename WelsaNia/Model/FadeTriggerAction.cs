/*
 * Rewrites the triggering Entry's text, turning each #, +, * and - into a comma, so 3#5 becomes
 * 3,5.
 */
using System;
using Xamarin.Forms;

namespace WelsaNia.Model
{
    public class FadeTriggerAction : TriggerAction<Entry>
    {

       

        protected override void Invoke(Entry qtd)
        {
            qtd.Text = qtd.Text.Replace("#", ",").Replace("+", ",").Replace("*", ",").Replace("-", ",");
       }

       
    }
}
