// Stand-in for the phone: launches the app, then reads one command a line until quit.
using System;

var phone = new AndroidPhone.Phone(Console.Out);
phone.Launch();
string line;
while ((line = Console.ReadLine()) != null && phone.Run(line)) { }
