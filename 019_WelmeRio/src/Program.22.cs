namespace WelmeRio
{
    partial class Program
	{
	}
}
