/*
 * Replaces UI texts written in English with Russian or Portuguese. Translate looks up each Text
 * component's full current string in a table keyed by the English wording and writes the chosen
 * column back. Strings not in the table are left unchanged. So are all texts when the language is
 * English or any other value. Because keys must match exactly, two messages differing only in
 * their final periods each need their own entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Translator {

	// English text -> { Russian, Portuguese }
	static readonly Dictionary<string, string[]> table = new Dictionary<string, string[]> {
		{ "Your device is not connected to the internet. You can create a guest account and register with that account when connection is restored.",
			new[] { "Ваше устройство не подключено к интернету. Вы можете создать гостевой аккаунт и зарегистрировать его, когда соединение восстановится.",
				"Seu dispositivo não está conectado à internet. Você pode criar uma conta de convidado e registrá-la quando a conexão for restabelecida." } },
		{ "Your device is not connected to the internet. You can create a guest account for now or try logging in when connection is restored.",
			new[] { "Ваше устройство не подключено к интернету. Пока вы можете создать гостевой аккаунт или войти, когда соединение восстановится.",
				"Seu dispositivo não está conectado à internet. Você pode criar uma conta de convidado por enquanto ou tentar entrar quando a conexão for restabelecida." } },
		{ "The supplied UserName has already been taken by another player.",
			new[] { "Это имя пользователя уже занято другим игроком.", "Este nome de usuário já está sendo usado por outro jogador." } },
		{ "The supplied Email address has already been taken by another player.",
			new[] { "Этот адрес электронной почты уже занят другим игроком.", "Este endereço de e-mail já está sendo usado por outro jogador." } },
		{ "One or more of the provided fields were not correctly formatted. \n \n Name & NickName: 3-50 alpha, numeric, underscore or dash characters \n Email: Unique email address \n Password: 6 - 50 characters",
			new[] { "Одно или несколько полей заполнены неверно. \n \n Имя и ник: 3-50 букв, цифр, подчёркиваний или дефисов \n Email: уникальный адрес почты \n Пароль: 6 - 50 символов",
				"Um ou mais campos não foram preenchidos corretamente. \n \n Nome e apelido: 3-50 letras, números, sublinhados ou hífens \n E-mail: endereço de e-mail único \n Senha: 6 - 50 caracteres" } },
		{ "One or more of the provided fields were not correctly formatted. \n \n Name & NickName: 3-50 alpha, numeric, underscore or dash characters. \n Email: Unique email address. \n Password: 6 - 50 characters.",
			new[] { "Одно или несколько полей заполнены неверно. \n \n Имя и ник: 3-50 букв, цифр, подчёркиваний или дефисов. \n Email: уникальный адрес почты. \n Пароль: 6 - 50 символов.",
				"Um ou mais campos não foram preenchidos corretamente. \n \n Nome e apelido: 3-50 letras, números, sublinhados ou hífens. \n E-mail: endereço de e-mail único. \n Senha: 6 - 50 caracteres." } },
		{ "The provided field was not correctly formatted. \n \n NickName: 3-50 alpha, numeric, underscore or dash characters.",
			new[] { "Поле заполнено неверно. \n \n Ник: 3-50 букв, цифр, подчёркиваний или дефисов.",
				"O campo não foi preenchido corretamente. \n \n Apelido: 3-50 letras, números, sublinhados ou hífens." } },
		{ "Email and password combination was not found.",
			new[] { "Такая пара email и пароля не найдена.", "Combinação de e-mail e senha não encontrada." } },
		{ "Please read and agree to the privacy policy before registering",
			new[] { "Перед регистрацией прочитайте политику конфиденциальности и примите её", "Leia e aceite a política de privacidade antes de se registrar" } },
		{ "Leaderboards are unavailable at this time.",
			new[] { "Таблицы рекордов сейчас недоступны.", "As classificações não estão disponíveis no momento." } },
		{ "Can't load leaderboards", new[] { "Не удалось загрузить таблицы рекордов", "Não foi possível carregar as classificações" } },
		{ "ENGLISH", new[] { "АНГЛИЙСКИЙ", "INGLÊS" } },
		{ "ENABLED", new[] { "ВКЛЮЧЕНО", "ATIVADO" } },
		{ "DISABLED", new[] { "ВЫКЛЮЧЕНО", "DESATIVADO" } },
		{ "MUTE SOUNDS", new[] { "БЕЗ ЗВУКОВ", "SEM SONS" } },
		{ "MUTE MUSIC", new[] { "БЕЗ МУЗЫКИ", "SEM MÚSICA" } },
		{ "SAVING", new[] { "СОХРАНЕНИЕ", "SALVANDO" } },
		{ "LOADING", new[] { "ЗАГРУЗКА", "CARREGANDO" } },
		{ "CHECKING", new[] { "ПРОВЕРКА", "VERIFICANDO" } },
		{ "CONTINUE", new[] { "ПРОДОЛЖИТЬ", "CONTINUAR" } },
		{ "BUY LIVES", new[] { "КУПИТЬ ЖИЗНИ", "COMPRAR VIDAS" } },
		{ "RAZOR AMMO", new[] { "ПАТРОНЫ-БРИТВЫ", "MUNIÇÃO NAVALHA" } },
		{ "ABSORBING AMMO", new[] { "ПОГЛОЩАЮЩИЕ ПАТРОНЫ", "MUNIÇÃO ABSORVENTE" } },
		{ "INSTANT AMMO", new[] { "МГНОВЕННЫЕ ПАТРОНЫ", "MUNIÇÃO INSTANTÂNEA" } },
		{ "ANTIGRAV AMMO", new[] { "АНТИГРАВ-ПАТРОНЫ", "MUNIÇÃO ANTIGRAVIDADE" } },
		{ "RAZOR BULLETS UNLOCKED", new[] { "ОТКРЫТЫ ПУЛИ-БРИТВЫ", "BALAS NAVALHA DESBLOQUEADAS" } },
		{ "ENEMY FRANK UNLOCKED", new[] { "ОТКРЫТ ПРОТИВНИК ФРЭНК", "INIMIGO FRANK DESBLOQUEADO" } },
		{ "ABSORBING BULLETS UNLOCKED", new[] { "ОТКРЫТЫ ПОГЛОЩАЮЩИЕ ПУЛИ", "BALAS ABSORVENTES DESBLOQUEADAS" } },
		{ "ENEMY GILZA UNLOCKED", new[] { "ОТКРЫТ ПРОТИВНИК ГИЛЬЗА", "INIMIGO GILZA DESBLOQUEADO" } },
		{ "INSTANT BULLETS UNLOCKED", new[] { "ОТКРЫТЫ МГНОВЕННЫЕ ПУЛИ", "BALAS INSTANTÂNEAS DESBLOQUEADAS" } },
		{ "ANTIGRAVI BULLETS UNLOCKED", new[] { "ОТКРЫТЫ АНТИГРАВИТАЦИОННЫЕ ПУЛИ", "BALAS ANTIGRAVIDADE DESBLOQUEADAS" } },
	};

	/// <summary>
	/// One pass over every Text component loaded, inactive ones included; texts created or reset to
	/// English later stay English until Translate runs again. Only English strings are keys, so
	/// text already in one language is not changed to the other, and a repeat call changes nothing.
	/// </summary>
	public static void Translate (){
		int column;
		// Column 0 of each entry is Russian and column 1 Portuguese; the comparison is exact and
		// case-sensitive, matching the values GameData.DeviceLanguage returns.
		if (GameData.language_settings == "Russian") {
			column = 0;
		} else if (GameData.language_settings == "Portuguese") {
			column = 1;
		} else {
			// English, or any unrecognised setting, keeps the texts as authored.
			return;
		}
		string[] forms;
		foreach (Text text in Object.FindObjectsOfType<Text> (true)) {
			// The match covers the whole string, spaces, newlines and final period included:
			// "Leaderboards are unavailable at this time" without its period would stay English.
			if (table.TryGetValue (text.text, out forms)) {
				text.text = forms [column];
			}
		}
	}
}
